/*
 * Registers the task action command as an ICommand named "Task.Action" and pins its constructor
 * with an InjectionConstructor; each collaborator is resolved from what the container holds when
 * the command is resolved.
 */
using Microsoft.Practices.Unity;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.ExecuteTaskAction;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.TaskSearch;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.ErrorHandlers;

namespace SybeTix.ArsPowerShellSnapIn.Configuration.Commands
{
    internal static class TaskActionConfiguration
    {
        public static IUnityContainer Configure(IUnityContainer container, bool enableInterception)
        {
            // Listing six types picks the constructor with that exact parameter list, ending in
            // IHostServices. TaskActionErrorHandler is a concrete class, while each interface
            // needs a mapping in the container at resolve time.
            container.RegisterSingleton<ICommand, ExecuteTaskActionCommand>(
                "Task.Action", enableInterception, new InjectionMember[]
                {
                    new InjectionConstructor(
                        typeof (IRequirementsValidator),
                        typeof (ITaskActionConfigBuilder),
                        typeof (ITaskActionRunner),
                        typeof (ITaskWriter),
                        typeof (TaskActionErrorHandler),
                        typeof(IHostServices))
                });

            return container;
        }
    }
}
