/*
 * Groups six LDAP filters exposed through IATLinkFilters. Each can be set only within the
 * assembly, and any filter that is never set stays null.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject
{
    internal class ATLinkFilters : IATLinkFilters
    {
        public LdapFilter SecurableObjectLdapFilter { get; internal set; }
        public LdapFilter TrusteeLdapFilter { get; internal set; }
        public LdapFilter AccessTemplateLdapFilter { get; internal set; }
        public LdapFilter LinkEnabledLdapFilter { get; internal set; }
        public LdapFilter LinkFlagsLdapFilter { get; internal set; }
        public LdapFilter SynchronizedWithADLdapFilter { get; internal set; }
    }
}
