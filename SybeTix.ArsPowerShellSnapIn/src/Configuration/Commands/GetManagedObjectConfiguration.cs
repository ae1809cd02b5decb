/*
 * Registers in a Unity container the services the managed-object get command needs: a singleton
 * enumerator factory, target resolver and control builder, an enumerator built through that
 * factory, and the command itself under the name "Object.ManagedObject.Get", so it can be resolved
 * as ICommand by that name.
 */
using Microsoft.Practices.Unity;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetManagedObjects;

namespace SybeTix.ArsPowerShellSnapIn.Configuration.Commands
{
    internal static class GetManagedObjectConfiguration
    {
        /// <summary>
        /// Changes and returns the given container so calls can be chained; enableInterception goes
        /// to every singleton registration but not to the enumerator factory delegate. The
        /// InjectionConstructor makes Unity use the command constructor whose seven parameter types
        /// match the listed types in that order.
        /// </summary>
        public static IUnityContainer Configure(
            IUnityContainer container,
            bool enableInterception)
        {
            // The enumerator is registered through a factory, so each resolution calls
            // CreateEnumerator on the singleton enumerator factory.
            container
                .RegisterSingleton<IManagedObjectEnumeratorFactory, ManagedObjectEnumeratorFactory>(enableInterception)
                .RegisterFactory<IManagedObjectEnumerator>(c =>
                    c.Resolve<IManagedObjectEnumeratorFactory>().CreateEnumerator())
                .RegisterSingleton<IGetManagedObjectTargetResolver, ManagedObjectTargetResolver>(enableInterception)
                .RegisterSingleton<IGetManagedObjectControlBuilder, GetManagedObjectControlBuilder>(enableInterception)
                .RegisterSingleton<ICommand, GetManagedObjectsCommand>(
                    "Object.ManagedObject.Get",
                    enableInterception,
                    new InjectionConstructor(
                        typeof(BusinessLogic.Commands.GetObject.IDirectorySearchConfigBuilder),
                        typeof(IManagedObjectEnumerator),
                        typeof(IGetManagedObjectTargetResolver),
                        typeof(IParametersValidator),
                        typeof(BusinessLogic.Commands.GetObject.IDirectoryObjectWriter),
                        typeof(GetManagedResourcesErrorHandler),
                        typeof(IProgressTracker)
                    ));
            return container;
        }
    }
}
