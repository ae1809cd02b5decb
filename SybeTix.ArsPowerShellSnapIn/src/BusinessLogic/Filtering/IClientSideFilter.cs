/*
 * Declares a test that decides whether an object, given by its loaded cache, matches.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering
{
    public interface IClientSideFilter
    {
        bool Matches(IObjectCache cache);
    }
}
