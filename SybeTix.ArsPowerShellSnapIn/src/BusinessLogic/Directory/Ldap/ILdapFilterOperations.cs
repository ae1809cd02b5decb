/*
 * Declares operations over LdapFilter values: And merges several inner filters into one filter,
 * and Eval renders a filter as a string.
 */
using System.Collections.Generic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;
using SybeTix.ArsPowerShellSnapIn.DataObjects;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Ldap
{
    public interface ILdapFilterOperations
    {
        LdapFilter And(IEnumerable<LdapFilter> innerFilters);
        string Eval(LdapFilter filter);
    }
}
