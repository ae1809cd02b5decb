/*
 * Registers the deleted-object restore command as a singleton ICommand named "Recycled.Restore",
 * passing on the interception flag, and returns the container for chaining.
 */
using Microsoft.Practices.Unity;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.RestoreDeleted;

namespace SybeTix.ArsPowerShellSnapIn.Configuration.Commands
{
    internal static class RestoreDeletedConfiguration
    {
        public static IUnityContainer Configure(
             IUnityContainer container,
             bool enableInterception)
        {
            container.RegisterSingleton<ICommand, RestoreDeletedCommand>("Recycled.Restore", enableInterception);
            return container;
        }
    }
}
