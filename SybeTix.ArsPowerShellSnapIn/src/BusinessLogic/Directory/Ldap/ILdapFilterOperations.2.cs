/*
 * Combines LDAP filters with And or Or, and converts filters to and from their string form.
 */
using System.Collections.Generic;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Ldap
{
    public interface ILdapFilterOperations
    {
        LdapFilter And(IEnumerable<LdapFilter> innerFilters);
        LdapFilter Or(IEnumerable<LdapFilter> innerFilters);

        string Eval(LdapFilter filter);
        LdapFilter FromString(string filter);
    }
}
