/*
 * Turns a user's password and account-expiry data into display text and yes/no expiry flags,
 * measured against a caller-supplied time. Both the user and its domain are passed in once; the
 * domain is only handed to the user's password-expiry calculation. Status texts come from
 * AccountInformationStrings, and the two expired flags use the same comparisons as the status
 * methods.
 */
using System;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes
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
		/// The checks run in a fixed order, so a user who must change the password gets that text
		/// even if the password also never expires or was never set.
		/// </summary>
		public string GetPasswordStatus(DateTime now)
		{
			// Case 1-2: No expiration.
			if (_user.UserMustChangePassword)
				return AccountInformationStrings.UserMustChangePasswordAtNextLogon;
			if (_user.PasswordNeverExpires)
				return AccountInformationStrings.PasswordNeverExpires;

			// Case 3: No password.
			if (_user.PasswordLastSet == null)
				return AccountInformationStrings.PasswordNotSet;

			// Calculate pass expire time
			var passwordExpires = _user.GetPasswordExpires(_domain);
			// A computed expiry of null is reported as never expiring, even when the never-expires
			// flag itself is off.
			if (passwordExpires == null)
				return AccountInformationStrings.PasswordNeverExpires;

			// Case 4: Password expiration date passed.
			if (passwordExpires <= now)
				return AccountInformationStrings.PasswordIsExpired;

			// Case 5: Normal password.
			return string.Format(AccountInformationStrings.PasswordExpiresAt, passwordExpires.Value.ToLongDateString());
		}

		/// <summary>
		/// An expiry equal to now already counts as expired. In the future case the shown date is
		/// one day before the stored value, so a value at the start of a day displays as the
		/// previous day.
		/// </summary>
		public string GetExpirationStatus(DateTime now)
		{
			// Case 1: No account expiration
			if (_user.AccountExpires == null)
				return AccountInformationStrings.AccountNeverExpires;

			// Case 2: Account date has passed
			if (_user.AccountExpires <= now)
				return AccountInformationStrings.AccountIsExpired;

			// Case 3: Common expiration.
			return string.Format(AccountInformationStrings.AccountExpiresAt, _user.AccountExpires.Value.AddDays(-1).ToLongDateString());
		}

		public bool GetAccountExpired(DateTime now)
		{
			if (_user.AccountExpires == null)
				return false;
			if (_user.AccountExpires <= now)
				return true;
			return false;
		}

		/// <summary>
		/// Only the computed expiry is checked here; unlike GetPasswordStatus, the must-change and
		/// never-expires flags are not consulted.
		/// </summary>
		public bool GetPasswordExpired(DateTime now)
		{
			var passwordExpires = _user.GetPasswordExpires(_domain);
			if (passwordExpires == null)
				return false;
			if (passwordExpires <= now)
				return true;
			return false;
		}
	}
}
