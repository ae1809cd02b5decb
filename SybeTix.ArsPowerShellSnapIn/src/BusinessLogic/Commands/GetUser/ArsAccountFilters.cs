/*
 * Ars variant that accepts either form of each account state: the userAccountControl bit or the
 * matching msDS boolean attribute, joined with OR. Lockout comes from edsaAccountLockedOut,
 * checked on the client.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetUser
{
    public class ArsAccountFilters : AccountFilters
    {
        /// <summary>
        /// Either the bit with mask 2 or msDS-UserAccountDisabled equal to TRUE marks an account as
        /// disabled, so objects that carry only one of the two still match.
        /// </summary>
        public override LdapFilter GetAccountIsDisabledLdapFilter()
        {
            return LdapFilter.Or(
                LdapFilter.AttributeAnd(
                    "userAccountControl",
                    "2"),
                LdapFilter.AttributeEqual(
                    "msDS-UserAccountDisabled",
                    "TRUE"));
        }

        /// <summary>
        /// Matches when the disabled bit is clear and msDS-UserAccountDisabled is not TRUE. An
        /// object with no userAccountControl is judged by the boolean attribute alone.
        /// </summary>
        public override LdapFilter GetAccountIsEnabledLdapFilter()
        {
            return LdapFilter.Not(LdapFilter.Or(
                LdapFilter.AttributeAnd(
                    "userAccountControl",
                    "2"),
                LdapFilter.AttributeEqual(
                    "msDS-UserAccountDisabled",
                    "TRUE")));
        }

        public override IClientSideFilter GetAccountIsLockedOutClientFilter()
        {
            return new ArsAccountIsLockedOutClientFilter();
        }

        /// <summary>
        /// Same OR pattern as the disabled filter: the 65536 bit or msDS-UserDontExpirePassword
        /// equal to TRUE marks a password that never expires.
        /// </summary>
        public override LdapFilter GetPasswordNeverExpiresLdapFilter()
        {
            return LdapFilter.Or(
                LdapFilter.AttributeAnd(
                    "userAccountControl",
                    65536),
                LdapFilter.AttributeEqual(
                    "msDS-UserDontExpirePassword",
                    "TRUE"));
        }
    }
}
