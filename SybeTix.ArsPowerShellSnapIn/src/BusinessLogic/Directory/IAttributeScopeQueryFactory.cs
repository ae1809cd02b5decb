/*
 * Creates an IAttributeScopeQuery2 for a given IDirectory.
 */
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory
{
    public interface IAttributeScopeQueryFactory
    {
        IAttributeScopeQuery2 Create(IDirectory directory);
    }
}
