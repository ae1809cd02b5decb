/*
 * Tests whether a cached directory object satisfies a filter in memory.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering
{
    public interface IClientSideFilter
    {
        bool Matches(IObjectCache cache);
    }
}
