/*
 * Registers the object creation command as a singleton ICommand named "Object.New", with its
 * add-object config builder as an unnamed singleton, and returns the container for chaining.
 */
using Microsoft.Practices.Unity;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.NewObject;

namespace SybeTix.ArsPowerShellSnapIn.Configuration.Commands
{
    internal static class NewObjectConfiguration
    {
        public static IUnityContainer Configure(IUnityContainer container, bool enableInterception)
        {
            container.RegisterSingleton<IAddObjectConfigBuilder, AddObjectConfigBuilder>(enableInterception)
                    .RegisterSingleton<ICommand, NewObjectCommand>("Object.New", enableInterception);
            return container;
        }
    }
}
