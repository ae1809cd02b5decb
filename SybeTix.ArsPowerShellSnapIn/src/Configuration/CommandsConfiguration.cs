/*
 * Runs each per-command configuration against one shared container with the same interception
 * flag, so each command ends up registered as a singleton ICommand under its own name, and returns
 * that container. The GetObject configuration called here also registers the object writer that
 * the operation search and task search commands request through their injection constructors. A
 * new command is added by writing its own configuration class and calling it from this list.
 */
using Microsoft.Practices.Unity;
using SybeTix.ArsPowerShellSnapIn.Configuration.Commands;

namespace SybeTix.ArsPowerShellSnapIn.Configuration
{
    internal static class CommandsConfiguration
    {
        public static IUnityContainer Configure(
             IUnityContainer container,
             bool enableInterception)
        {
            GetObjectConfiguration.Configure(container, enableInterception);
            SetObjectConfiguration.Configure(container, enableInterception);
            NewObjectConfiguration.Configure(container, enableInterception);
            GetGroupMemberConfiguration.Configure(container, enableInterception);
            GetMemberOfConfiguration.Configure(container, enableInterception);
            GetPsoAppliesToConfiguration.Configure(container, enableInterception);
            GetLastOperationConfiguration.Configure(container, enableInterception);
            OperationSearchConfiguration.Configure(container, enableInterception);
            TaskSearchConfiguration.Configure(container, enableInterception);
            TaskActionConfiguration.Configure(container, enableInterception);
            GetManagedObjectConfiguration.Configure(container, enableInterception);
            RestoreDeletedConfiguration.Configure(container, enableInterception);
            
            return container;
        }
    }
}
