/*
 * Turns a user's password and account expiry data into display strings and booleans for a moment
 * the caller passes in, using the domain to compute when the password expires. None of the methods
 * reads the clock itself. An expiry equal to the given time already counts as expired.
 */
using System;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Classes
{
    public class AccountInformation
    {
        private readonly IDomainDNSClass _domain;
        private readonly IUserClass _user;

        public AccountInformation(IDomainDNSClass domain, IUserClass user)
        {
            _domain = domain;
            _user = user;
        }

        /// <summary>
        /// Checks run in order of precedence: the must-change flag wins over never-expires, which
        /// wins over an unset password. Only after that is the expiry computed from the domain, and
        /// a null result is reported as never expiring.
        /// </summary>
        public string GetPasswordStatus(DateTime now)
        {
            if (_user.UserMustChangePassword)
            {
                return AccountInformationStrings.UserMustChangePasswordAtNextLogon;
            }
            if (_user.PasswordNeverExpires)
            {
                return AccountInformationStrings.PasswordNeverExpires;
            }
            if (_user.PasswordLastSet == null)
            {
                return AccountInformationStrings.PasswordNotSet;
            }
            var passwordExpires = _user.GetPasswordExpires(_domain);
            if (passwordExpires == null)
            {
                return AccountInformationStrings.PasswordNeverExpires;
            }
            if (passwordExpires <= now)
            {
                return AccountInformationStrings.PasswordIsExpired;
            }
            return string.Format(AccountInformationStrings.PasswordExpiresAt, passwordExpires.Value.ToLongDateString());
        }

        public string GetExpirationStatus(DateTime now)
        {
            if (_user.AccountExpires == null)
            {
                return AccountInformationStrings.AccountNeverExpires;
            }
            if (_user.AccountExpires <= now)
            {
                return AccountInformationStrings.AccountIsExpired;
            }
            // The shown date is one day before the stored expiry, so an expiry at the midnight
            // that starts day N is displayed as day N-1.
            return string.Format(AccountInformationStrings.AccountExpiresAt, _user.AccountExpires.Value.AddDays(-1).ToLongDateString());
        }

        public bool GetAccountExpired(DateTime now)
        {
            if (_user.AccountExpires == null)
            {
                return false;
            }
            if (_user.AccountExpires <= now)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Unlike GetPasswordStatus, this ignores the must-change and never-expires flags and looks
        /// only at the computed expiry, where null means not expired.
        /// </summary>
        public bool GetPasswordExpired(DateTime now)
        {
            var passwordExpires = _user.GetPasswordExpires(_domain);
            if (passwordExpires == null)
            {
                return false;
            }
            if (passwordExpires <= now)
            {
                return true;
            }
            return false;
        }
    }
}
