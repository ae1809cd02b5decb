/*
 * Exposes the localized texts for password and account states, each property reading the matching
 * StringTable entry on every call. AccountExpiresAt and PasswordExpiresAt are format strings with
 * one placeholder for a date.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes
{
	// Representes account information such expiration date,
	// date of last password change, etc.
	public static class AccountInformationStrings
	{
		public static string AccountNeverExpires { get { return StringTable.AccountNeverExpires; } }
		public static string PasswordNeverExpires { get { return StringTable.PasswordNeverExpires; } }
		public static string AccountExpiresAt { get { return StringTable.AccountExpiresAt; } }
		public static string PasswordExpiresAt { get { return StringTable.PasswordExpiresAt; } }
		public static string UserMustChangePasswordAtNextLogon { get { return StringTable.UserMustChangePasswordAtNextLogon; } }
		/// <summary>
		/// The property name and the StringTable entry name differ here.
		/// </summary>
		public static string PasswordNotSet { get { return StringTable.PasswordIsNotSet; } }
		public static string AccountIsExpired { get { return StringTable.AccountIsExpired; } }
		public static string PasswordIsExpired { get { return StringTable.PasswordIsExpired; } }
	}
}
