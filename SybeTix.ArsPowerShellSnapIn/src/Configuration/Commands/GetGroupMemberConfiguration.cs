/*
 * Registers the group member listing command as a singleton ICommand named "Group.Member.Get",
 * together with its config builder and membership reader as unnamed singletons, passing the
 * interception flag to each. The same container is returned for chaining.
 */
using Microsoft.Practices.Unity;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetGroupMember;

namespace SybeTix.ArsPowerShellSnapIn.Configuration.Commands
{
    internal static class GetGroupMemberConfiguration
    {
        public static IUnityContainer Configure(
            IUnityContainer container,
            bool enableInterception)
        {
            container
                .RegisterSingleton<IGetMemberConfigBuilder, GetMemberConfigBuilder>(enableInterception)
                .RegisterSingleton<IGroupMembershipReader, GroupMembershipReader>(enableInterception)
                .RegisterSingleton<ICommand, GetGroupMemberCommand>("Group.Member.Get", enableInterception);
            return container;
        }
    }
}
