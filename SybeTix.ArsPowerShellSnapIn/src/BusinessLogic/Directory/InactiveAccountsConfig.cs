/*
 * Holds the resolved inactive-account search options: which criteria apply, the day count for each
 * one, and a reference time fixed at construction.
 */
using System;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory
{
    internal class InactiveAccountsConfig : IInactiveAccountsConfig
    {
        private readonly DateTime now;


        public InactiveAccountsConfig()
        {
            // Set once, so all cutoffs built from one config share the same instant; UtcNow has
            // Kind Utc, so ToFileTime applies no local offset to it.
            now = DateTime.UtcNow;
        }


        public bool SearchForInactiveAccounts { get; internal set; }


        public bool SearchForActiveAccounts { get; internal set; }


        public bool SearchForExpiredAccounts { get; internal set; }


        public bool SearchForNotLoggedOnAccounts { get; internal set; }


        public bool SearchForPasswordNotChangedAccounts { get; internal set; }


        public int AccountExpiredPeriod { get; internal set; }


        public int AccountNotLoggedOnPeriod { get; internal set; }


        public int PasswordNotChangedPeriod { get; internal set; }


        public DateTime Now
        {
            get { return now; }
        }
    }
}
