/*
 * ADAM variant: the disabled and password-never-expires tests compare the boolean attributes
 * msDS-UserAccountDisabled and msDS-UserDontExpirePassword with "TRUE". Lockout is read on the
 * client from ms-DS-UserAccountAutoLocked.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetUser
{
    public class AdamAccountFilters : AccountFilters
    {
        public override LdapFilter GetAccountIsDisabledLdapFilter()
        {
            return LdapFilter.AttributeEqual(
                "msDS-UserAccountDisabled",
                "TRUE");
        }

        /// <summary>
        /// Defined as the negation of GetAccountIsDisabledLdapFilter rather than as a separate
        /// attribute test.
        /// </summary>
        public override LdapFilter GetAccountIsEnabledLdapFilter()
        {
            return LdapFilter.Not(GetAccountIsDisabledLdapFilter());
        }

        public override Filtering.IClientSideFilter GetAccountIsLockedOutClientFilter()
        {
            return new AdamAccountIsLockedOutClientFilter();
        }

        public override LdapFilter GetPasswordNeverExpiresLdapFilter()
        {
            return LdapFilter.AttributeEqual(
                "msDS-UserDontExpirePassword",
                "TRUE");
        }
    }
}
