/*
 * Holds five search flags, three int periods and a Now value, all of which
 * IInactiveAccountsFilterBuilder receives when it builds an LdapFilter.
 */
using System;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory
{
    public interface IInactiveAccountsConfig
    {
        bool SearchForInactiveAccounts { get; }
        bool SearchForActiveAccounts { get; }
        bool SearchForExpiredAccounts { get; }
        bool SearchForNotLoggedOnAccounts { get; }
        bool SearchForPasswordNotChangedAccounts { get; }

        int AccountExpiredPeriod { get; }
        int AccountNotLoggedOnPeriod { get; }
        int PasswordNotChangedPeriod { get; }
        DateTime Now { get; }
    }
}
