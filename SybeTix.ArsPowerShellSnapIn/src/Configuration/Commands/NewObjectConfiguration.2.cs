/*
 * Registers the object-creation command under the ICommand name "Object.Create" together with the
 * builder and writer it uses, forwarding enableInterception to each and returning the same
 * container so configuration calls can be chained.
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
            container
                .RegisterSingleton<INewObjectBuilder, NewObjectBuilder>(enableInterception)
                .RegisterSingleton<INewObjectWriter, NewObjectWriter>(enableInterception)
                .RegisterSingleton<ICommand, NewObjectCommand>("Object.Create", enableInterception);

            return container;
        }
    }
}
