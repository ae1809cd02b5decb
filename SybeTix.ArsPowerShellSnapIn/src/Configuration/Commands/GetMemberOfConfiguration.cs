/*
 * Registers the member-of command as a singleton ICommand named "Object.MemberOf.Get", along with
 * its config builder and reader as unnamed singletons, each with the interception flag. The same
 * container is returned for chaining.
 */
using Microsoft.Practices.Unity;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetMemberOf;

namespace SybeTix.ArsPowerShellSnapIn.Configuration.Commands
{
    internal static class GetMemberOfConfiguration
    {
        public static IUnityContainer Configure(
            IUnityContainer container,
            bool enableInterception)
        {
            container
                .RegisterSingleton<IMemberOfConfigBuilder, MemberOfConfigBuilder>(enableInterception)
                .RegisterSingleton<IMemberOfReader, MemberOfReader>(enableInterception)
                .RegisterSingleton<ICommand, GetMemberOfCommand>("Object.MemberOf.Get", enableInterception);
            return container;
        }
    }
}
