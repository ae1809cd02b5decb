/*
 * Carries a search target as an object DN and an LDAP filter, settable only inside this assembly.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject
{
    using Services.Search;

    internal class TargetIdentityDescriptor : IIdentityDescriptor
    {
        public string ObjectDN
        {
            get; internal set;
        }

        public LdapFilter Filter
        {
            get; internal set;
        }
    }
}
