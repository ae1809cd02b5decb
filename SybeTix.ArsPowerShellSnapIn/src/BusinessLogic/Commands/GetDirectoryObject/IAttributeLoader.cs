/*
 * Loads attributes into a cache as directed by a search config and returns an object cache.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetDirectoryObject
{
    public interface IAttributeLoader
    {
        IObjectCache LoadAttributes(IObjectCache cache, IDirectorySearchConfig config);
    }
}
