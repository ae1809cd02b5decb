/*
 * Supplies LDAP filters for lockout, enabled or disabled, and expiry states of accounts, plus a
 * client-side filter for lockout, so lockout has both forms.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering;
using System;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetUser
{
    public interface IAccountFilters
    {
        LdapFilter GetAccountIsLockedOutLdapFilter();

        LdapFilter GetAccountIsDisabledLdapFilter();

        LdapFilter GetAccountIsEnabledLdapFilter();

        LdapFilter GetAccountNeverExpiresLdapFilter();

        LdapFilter GetPasswordNeverExpiresLdapFilter();

        /// <summary>
        /// The two expiry filters take a date, so the cut-off comes from the caller; the other LDAP
        /// filters take no arguments.
        /// </summary>
        LdapFilter GetAccountExpiresAfterLdapFilter(DateTime date);

        LdapFilter GetAccountExpiresBeforeLdapFilter(DateTime date);

        IClientSideFilter GetAccountIsLockedOutClientFilter();
    }
}
