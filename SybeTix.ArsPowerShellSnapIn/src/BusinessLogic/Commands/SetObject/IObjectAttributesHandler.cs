/*
 * Updates the attributes of one IObjectCache as an ISetObjectConfig describes, and returns
 * nothing.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.SetObject
{
    public interface IObjectAttributesHandler
    {
        void UpdateAttributes(IObjectCache cache, ISetObjectConfig config);
    }
}
