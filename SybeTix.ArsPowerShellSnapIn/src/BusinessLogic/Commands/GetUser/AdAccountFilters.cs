/*
 * Active Directory variant: the disabled and password-never-expires tests are bit tests on
 * userAccountControl with masks 2 and 65536, and lockout is judged on the client from the computed
 * control attribute.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetUser
{
    public class AdAccountFilters : AccountFilters
    {
        public override LdapFilter GetAccountIsDisabledLdapFilter()
        {
            return LdapFilter.AttributeAnd(
                "userAccountControl",
                2);
        }

        public override LdapFilter GetPasswordNeverExpiresLdapFilter()
        {
            return LdapFilter.AttributeAnd(
                "userAccountControl",
                65536);
        }

        /// <summary>
        /// Built as the negation of GetAccountIsDisabledLdapFilter, so changing the disabled test
        /// changes this filter too.
        /// </summary>
        public override LdapFilter GetAccountIsEnabledLdapFilter()
        {
            return LdapFilter.Not(GetAccountIsDisabledLdapFilter());
        }

        public override Filtering.IClientSideFilter GetAccountIsLockedOutClientFilter()
        {
            return new AdAccountIsLockedOutClientFilter();
        }
    }
}
