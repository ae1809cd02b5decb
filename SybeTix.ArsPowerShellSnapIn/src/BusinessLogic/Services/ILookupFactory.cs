/*
 * Declares creating an ILookup from a service locator.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services
{
    public interface ILookupFactory
    {
        ILookup Create(IServiceLocator serviceLocator);
    }
}
