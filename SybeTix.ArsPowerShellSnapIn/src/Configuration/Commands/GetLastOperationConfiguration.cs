/*
 * Registers the last-operation command as a singleton ICommand named "Operation.Get.Last", passing
 * on the interception flag, and returns the given container for chaining.
 */
using Microsoft.Practices.Unity;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetLastOperation;

namespace SybeTix.ArsPowerShellSnapIn.Configuration.Commands
{
    internal static class GetLastOperationConfiguration
    {
        public static IUnityContainer Configure(
            IUnityContainer container,
            bool enableInterception)
        {
            container
                .RegisterSingleton<ICommand, GetLastOperationCommand>("Operation.Get.Last", enableInterception);
            return container;
        }
    }
}
