/*
 * Registers the operation search command as a singleton ICommand named "Operation.Search", with
 * its formatter as an unnamed singleton. The InjectionConstructor selects the constructor taking
 * the formatter and then an object writer; the writer type is not registered here, since
 * GetObjectConfiguration registers it.
 */
using Microsoft.Practices.Unity;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.SearchOperation;

namespace SybeTix.ArsPowerShellSnapIn.Configuration.Commands
{
    internal static class OperationSearchConfiguration
    {
        public static IUnityContainer Configure(
            IUnityContainer container,
            bool enableInterception)
        {
            container
                .RegisterSingleton<IOperationSearchFormatter, OperationSearchFormatter>(enableInterception)
                .RegisterSingleton<ICommand, OperationSearchCommand>(
                    "Operation.Search", enableInterception,
                    new InjectionConstructor(
                        typeof(IOperationSearchFormatter),
                        typeof(IDirectoryObjectWriter)
                    ));
            return container;
        }
    }
}
