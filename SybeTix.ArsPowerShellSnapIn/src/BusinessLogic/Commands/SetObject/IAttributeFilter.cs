/*
 * Decides for each attribute whether it passes, given the ISetObjectConfig that holds the include
 * and exclude name collections.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.SetObject
{
    public interface IAttributeFilter
    {
        bool Matches(ISetObjectConfig config, IAttribute attribute);
    }
}
