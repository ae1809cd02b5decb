/*
 * Declares loading attributes for an IObjectCache under an IDirectorySearchConfig and returning a
 * cache.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject
{
    public interface IAttributeLoader
    {
        IObjectCache LoadAttributes(IObjectCache cache, IDirectorySearchConfig config);
    }
}
