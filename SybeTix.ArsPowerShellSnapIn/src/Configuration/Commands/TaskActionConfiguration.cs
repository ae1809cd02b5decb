/*
 * Registers the task action command as a singleton ICommand named "Object.TaskAction", passing on
 * the interception flag, and returns the container.
 */
using Microsoft.Practices.Unity;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.TaskAction;

namespace SybeTix.ArsPowerShellSnapIn.Configuration.Commands
{
    internal static class TaskActionConfiguration
    {
        public static IUnityContainer Configure(
            IUnityContainer container,
            bool enableInterception)
        {
            container
                .RegisterSingleton<ICommand, TaskActionCommand>("Object.TaskAction", enableInterception);
            return container;
        }
    }
}
