/*
 * Registers the task search command as an ICommand named "Task.Search", pins its constructor by
 * parameter types, and returns the same container.
 */
using Microsoft.Practices.Unity;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.TaskSearch;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.ErrorHandlers;

namespace SybeTix.ArsPowerShellSnapIn.Configuration.Commands
{
    internal static class TaskSearchConfiguration
    {
        public static IUnityContainer Configure(IUnityContainer container, bool enableInterception)
        {
            // Unlike the task action command, no IHostServices argument is passed; the fifth
            // parameter is the same ManagementHistorySearchErrorHandler that operation search
            // uses, resolved as a concrete class.
            container.RegisterSingleton<ICommand, TaskSearchCommand>(
                "Task.Search", enableInterception, new InjectionMember[]
                {
                    new InjectionConstructor(
                        typeof (IRequirementsValidator),
                        typeof (ITaskSearchConfigBuilder),
                        typeof (ITaskSearcher),
                        typeof (ITaskSequenceWriter),
                        typeof (ManagementHistorySearchErrorHandler))
                });

            return container;
        }
    }
}
