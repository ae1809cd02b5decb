/*
 * Registers the object modification command and its helpers. The config builder and the committer
 * are each registered twice as singletons, once unnamed and once under a name ("ConfigSet.Get" and
 * "MessageSet.Send") through an overload that also takes the container. The command, named
 * "Object.Set", is bound by InjectionConstructor to the constructor taking two config builders
 * followed by two committers, in that order.
 */
using Microsoft.Practices.Unity;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.SetObject;

namespace SybeTix.ArsPowerShellSnapIn.Configuration.Commands
{
    internal static class SetObjectConfiguration
    {
        public static IUnityContainer Configure(IUnityContainer container, bool enableInterception)
        {
            container
                    .RegisterSingleton<IModifyObjectConfigBuilder, ModifyObjectConfigBuilder>(enableInterception)
                    .RegisterSingleton<IModifyObjectConfigBuilder, ModifyObjectConfigBuilder>("ConfigSet.Get", container, enableInterception)
                    .RegisterSingleton<IModifyObjectCommitter, ModifyObjectCommitter>(enableInterception)
                    .RegisterSingleton<IModifyObjectCommitter, ModifyObjectCommitter>("MessageSet.Send", container, enableInterception)
                    .RegisterSingleton<ICommand, SetObjectCommand>(
                     "Object.Set",
                     enableInterception,
                     new InjectionConstructor(
                         typeof(IModifyObjectConfigBuilder),
                         typeof(IModifyObjectConfigBuilder),
                         typeof(IModifyObjectCommitter),
                         typeof(IModifyObjectCommitter))
                     ); 
            return container;
        }
    }
}
