/*
 * Creates an ILookup from a service locator that is passed in on each call.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services
{
    public interface ILookupFactory
    {
        ILookup Create(IServiceLocator serviceLocator);
    }
}
