/*
 * Builds the LDAP filter that selects accounts by three time-based criteria: expired, not logged
 * on, and password not changed. Each criterion compares a directory timestamp attribute against a
 * cutoff of config.Now minus its day count. GetFilter checks the flags in order. It returns the OR
 * of all three for an inactive search, the negation of that OR for an active search, and otherwise
 * an OR of only the individually selected criteria.
 */
using System;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject;
using SybeTix.ArsPowerShellSnapIn.Utility;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory
{
    internal class InactiveAccountsFilterBuilder : IInactiveAccountsFilterBuilder
    {
        private readonly IAccountFiltersFactory accountFilterFactory;


        public InactiveAccountsFilterBuilder(IAccountFiltersFactory accountFilterFactory)
        {
            this.accountFilterFactory = accountFilterFactory;
        }


        public LdapFilter GetFilter(IInactiveAccountsConfig config)
        {
            if (config.SearchForInactiveAccounts)
            {
                return LdapFilter.Or(
                    GetExpiredFilter(config.Now, config.AccountExpiredPeriod),
                    GetNotLoggedOnFilter(config.Now, config.AccountNotLoggedOnPeriod),
                    GetPasswordNotChangedFilter(config.Now, config.PasswordNotChangedPeriod));
            }

            if (config.SearchForActiveAccounts)
            {
                return LdapFilter.Not(LdapFilter.Or(
                    GetExpiredFilter(config.Now, config.AccountExpiredPeriod),
                    GetNotLoggedOnFilter(config.Now, config.AccountNotLoggedOnPeriod),
                    GetPasswordNotChangedFilter(config.Now, config.PasswordNotChangedPeriod)));
            }

            // Unselected criteria are passed as LdapFilter.Empty rather than left out, so one
            // three-argument Or call covers every combination of flags.
            LdapFilter expirationFilter = config.SearchForExpiredAccounts
                                              ? GetExpiredFilter(config.Now, config.AccountExpiredPeriod)
                                              : LdapFilter.Empty;

            LdapFilter notLoggedOnFilter = config.SearchForNotLoggedOnAccounts
                                               ? GetNotLoggedOnFilter(config.Now, config.AccountNotLoggedOnPeriod)
                                               : LdapFilter.Empty;

            LdapFilter passwordNotChangedFilter = config.SearchForPasswordNotChangedAccounts
                                                      ? GetPasswordNotChangedFilter(config.Now,
                                                          config.PasswordNotChangedPeriod)
                                                      : LdapFilter.Empty;

            return LdapFilter.Or(expirationFilter, notLoggedOnFilter, passwordNotChangedFilter);
        }


        private LdapFilter GetPasswordNotChangedFilter(DateTime now, int passwordNotChanged)
        {
            // Leaves out accounts whose pwdLastSet is 0 and those matched by the factory's
            // password-never-expires filter. It then keeps accounts whose pwdLastSet, as a
            // FILETIME count, is at or before the cutoff. Example: a period of 120 compares
            // against the FILETIME of Now minus 120 days.
            return LdapFilter.And(
                    LdapFilter.Not(LdapFilter.AttributeEqual("pwdLastSet", "0")),
                    LdapFilter.Not(accountFilterFactory.GetPasswordNeverExpiresLdapFilter()),
                    LdapFilter.AttributeLesserOrEqual("pwdLastSet",
                        (now.AddDays(-passwordNotChanged).ToFileTime().ToString())));
        }


        private static LdapFilter GetNotLoggedOnFilter(DateTime now, int notLoggedOnFor)
        {
            var notLoggedOnDate = now.AddDays(-notLoggedOnFor);

            // An account with a lastLogonTimestamp matches when that value is at or before the
            // cutoff. An account without one matches only if whenCreated, in generalized-time
            // form, is at or before the cutoff, so recently created accounts that were never used
            // are left out.
            return LdapFilter.Or(
                LdapFilter.AttributeLesserOrEqual(
                    "lastLogonTimestamp", notLoggedOnDate.ToFileTime().ToString()),
                LdapFilter.And(
                    LdapFilter.Not(LdapFilter.AttributeEqual(
                        "lastLogonTimestamp", "*")),
                    LdapFilter.AttributeLesserOrEqual(
                        "whenCreated", notLoggedOnDate.ToGeneralizedTimeUTC()))
                );
        }


        private static LdapFilter GetExpiredFilter(DateTime now, int expiredFor)
        {
            // An accountExpires of 0 is excluded. Otherwise a period of 0 selects accounts whose
            // expiry is at or before Now, and a period of 30 selects only those expired for at
            // least 30 days.
            return LdapFilter.And(
                LdapFilter.Not(
                    LdapFilter.AttributeEqual("accountExpires", "0")),
                LdapFilter.AttributeLesserOrEqual(
                    "accountExpires", now.AddDays(-expiredFor).ToFileTime().ToString()));
        }
    }
}
