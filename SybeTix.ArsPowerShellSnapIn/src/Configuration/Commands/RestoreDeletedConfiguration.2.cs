/*
 * Registers the deleted-object restore command named "Object.Restore", its four collaborators, and
 * a factory delegate that supplies IRestoreServices.
 */
using Microsoft.Practices.Unity;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.RestoreDeleted;

namespace SybeTix.ArsPowerShellSnapIn.Configuration.Commands
{
    internal static class RestoreDeletedConfiguration
    {
        public static IUnityContainer Configure(IUnityContainer container, bool enableInterception)
        {
            container.RegisterSingleton<IRestoreTargetResolver, RestoreTargetResolver>(enableInterception);
            container.RegisterSingleton<IRestoreConfigBuilder, RestoreConfigBuilder>(enableInterception);
            container.RegisterSingleton<IObjectRestorer, ObjectRestorer>(enableInterception);
            container.RegisterSingleton<IRestoredObjectWriter, RestoredObjectWriter>(enableInterception);

            // IRestoreServices is not mapped to a type; instead the delegate resolves
            // RestoreServicesFactory from the container and returns whatever its Create call
            // produces.
            container.RegisterFactory<IRestoreServices>(c => c.Resolve<RestoreServicesFactory>().Create());

            // The InjectionConstructor fixes the six-parameter constructor. RestoreErrorHandler is
            // requested as a concrete class, and IConfirmationManager must be resolvable when the
            // command is resolved.
            container.RegisterSingleton<ICommand, RestoreDeletedCommand>("Object.Restore", enableInterception,
                new InjectionConstructor(typeof (IRestoreTargetResolver), typeof (IRestoreConfigBuilder),
                    typeof (IObjectRestorer), typeof (IRestoredObjectWriter), typeof (RestoreErrorHandler),
                    typeof (IConfirmationManager)));

            return container;
        }
    }
}
