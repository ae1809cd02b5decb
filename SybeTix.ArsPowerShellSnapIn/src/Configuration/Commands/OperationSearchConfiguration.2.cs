/*
 * Registers the operation search command as an ICommand named "Operation.Search" and tells Unity,
 * through an InjectionConstructor, which constructor to use by listing its parameter types.
 */
using Microsoft.Practices.Unity;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.OperationSearch;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.ErrorHandlers;

namespace SybeTix.ArsPowerShellSnapIn.Configuration.Commands
{
    internal static class OperationSearchConfiguration
    {
        public static IUnityContainer Configure(IUnityContainer container, bool enableInterception)
        {
            // Naming the types selects the constructor with exactly this signature, and Unity
            // resolves each argument from the container; ManagementHistorySearchErrorHandler is a
            // concrete class, so Unity can build it even without a mapping.
            container.RegisterSingleton<ICommand, OperationSearchCommand>(
                "Operation.Search", enableInterception, new InjectionMember[]
                {
                    new InjectionConstructor(
                        typeof (IRequirementsValidator),
                        typeof (IOperationSearchConfigBuilder),
                        typeof (IOperationSearcher),
                        typeof (IOperationsWriter),
                        typeof (ManagementHistorySearchErrorHandler))
                });

            return container;
        }
    }
}
