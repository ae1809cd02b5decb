/*
 * Exposes the account and password status messages used by AccountInformation as static
 * properties, each read from StringTable on every access rather than cached.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Classes
{
    public static class AccountInformationStrings
    {
        public static string AccountNeverExpires
        {
            get { return StringTable.AccountNeverExpires; }
        }

        public static string PasswordNeverExpires
        {
            get { return StringTable.PasswordNeverExpires; }
        }

        public static string AccountExpiresAt
        {
            // AccountExpiresAt and PasswordExpiresAt are format strings, and AccountInformation
            // fills slot {0} with a long date.
            get { return StringTable.AccountExpiresAt; }
        }

        public static string PasswordExpiresAt
        {
            get { return StringTable.PasswordExpiresAt; }
        }

        public static string UserMustChangePasswordAtNextLogon
        {
            get { return StringTable.UserMustChangePasswordAtNextLogon; }
        }

        public static string PasswordNotSet
        {
            // The names differ here: this property returns the table's PasswordIsNotSet entry.
            get { return StringTable.PasswordIsNotSet; }
        }

        public static string AccountIsExpired
        {
            get { return StringTable.AccountIsExpired; }
        }

        public static string PasswordIsExpired
        {
            get { return StringTable.PasswordIsExpired; }
        }
    }
}
