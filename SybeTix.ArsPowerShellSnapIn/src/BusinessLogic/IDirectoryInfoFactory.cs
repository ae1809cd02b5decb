/*
 * Creates an IDirectoryInfo, given a service locator to resolve from.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
    public interface IDirectoryInfoFactory
    {
        IDirectoryInfo Create(IServiceLocator serviceLocator);
    }
}
