using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetUser
{
    /// <summary>
    /// Ars filters accept both attribute conventions: userAccountControl bits and the Adam-style
    /// boolean attributes.
    /// </summary>
    public class ArsAccountFilters : AccountFilters
    {
        /// <summary>
        /// Matches when either the disabled bit is set or msDS-UserAccountDisabled is TRUE.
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
        /// Matches when either the disabled bit is clear or msDS-UserAccountDisabled is FALSE. An
        /// object with no userAccountControl matches through the first branch.
        /// </summary>
        public override LdapFilter GetAccountIsEnabledLdapFilter()
        {
            return LdapFilter.Or(
                LdapFilter.Not(LdapFilter.AttributeAnd(
                    "userAccountControl",
                    "2")),
                LdapFilter.AttributeEqual(
                    "msDS-UserAccountDisabled",
                    "FALSE"));
        }

        public override IClientSideFilter GetAccountIsLockedOutClientFilter()
        {
            return new ArsAccountIsLockedOutClientFilter();
        }

        /// <summary>
        /// Matches when either the password-never-expires bit 65536 is set or the boolean attribute
        /// is TRUE.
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
