/*
 * Registers the object retrieval command as a singleton ICommand named "Object.Get", with its
 * search config builder and object writer as unnamed singletons. The InjectionConstructor fixes
 * the command's constructor to the one taking the builder and then the writer, so Unity does not
 * choose one by its own rule.
 */
using Microsoft.Practices.Unity;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject;

namespace SybeTix.ArsPowerShellSnapIn.Configuration.Commands
{
    internal static class GetObjectConfiguration
    {
        public static IUnityContainer Configure(IUnityContainer container, bool enableInterception)
        {
            container
                .RegisterSingleton<IDirectorySearchConfigBuilder, DirectorySearchConfigBuilder>(enableInterception)
                .RegisterSingleton<IDirectoryObjectWriter, DirectoryObjectWriter>(enableInterception)
                .RegisterSingleton<ICommand, GetObjectCommand>("Object.Get", enableInterception,
                    new InjectionConstructor(
                    typeof(IDirectorySearchConfigBuilder), 
                    typeof(IDirectoryObjectWriter)));
            return container;
        }
    }
}
