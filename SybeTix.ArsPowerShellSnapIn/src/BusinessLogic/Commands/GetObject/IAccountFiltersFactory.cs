/*
 * Declares factory methods for account-state LdapFilter values, two of which take a DateTime
 * boundary. The locked-out state also has an IClientSideFilter variant.
 */
using System;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject
{
    using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering;

    public interface IAccountFiltersFactory
    {
        LdapFilter GetAccountIsLockedOutLdapFilter();
        LdapFilter GetAccountIsDisabledLdapFilter();
        LdapFilter GetAccountIsEnabledLdapFilter();
        LdapFilter GetAccountNeverExpiresLdapFilter();
        LdapFilter GetPasswordNeverExpiresLdapFilter();
        /// <summary>
        /// The two expiry filters take the boundary date; whether it is inclusive is not fixed by
        /// this interface.
        /// </summary>
        LdapFilter GetAccountExpiresAfterLdapFilter(DateTime date);
        LdapFilter GetAccountExpiresBeforeLdapFilter(DateTime date);
        IClientSideFilter GetAccountIsLockedOutClientFilter();
    }
}
