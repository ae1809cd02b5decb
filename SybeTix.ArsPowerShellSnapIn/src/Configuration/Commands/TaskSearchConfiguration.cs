/*
 * Registers the task search command as a singleton ICommand named "Task.Search", with its
 * formatter as an unnamed singleton. The InjectionConstructor selects the constructor taking the
 * formatter and then the object writer that GetObjectConfiguration registers.
 */
using Microsoft.Practices.Unity;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.SearchTask;


namespace SybeTix.ArsPowerShellSnapIn.Configuration.Commands
{
    internal static class TaskSearchConfiguration
    {
        public static IUnityContainer Configure(
            IUnityContainer container,
            bool enableInterception)
        {
            container
                .RegisterSingleton<ITaskSearchFormatter, TaskSearchFormatter>(enableInterception)
                .RegisterSingleton<ICommand, TaskSearchCommand>("Task.Search", enableInterception,
                new InjectionConstructor(
                    typeof(ITaskSearchFormatter),
                    typeof(IDirectoryObjectWriter)
               ));

            return container;
        }
    }
}
