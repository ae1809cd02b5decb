/*
 * Stores and reads the three inactive-account day counts as per-user registry values under one
 * fixed HKEY_CURRENT_USER key. SetPolicy and GetPolicy share only the key and value names. Nothing
 * is cached, so each GetPolicy call reads the registry again.
 */
using Microsoft.Win32;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory
{
    public static class InactiveAccountsManager
    {
        private const string RegistryKey =
            @"HKEY_CURRENT_USER\Software\Torlanix\ActiveRoles Management Shell For Active Directory";
        private const string AccountExpiration = "AccountExpiration";
        private const string PasswordNotChanged = "PasswordNotChanged";
        private const string NotLoggedOn = "NotLoggedOn";

        private const int DefaultAccountExpiration = 0;
        private const int DefaultPasswordNotChanged = 120;
        private const int DefaultNotLoggedOn = 30;


        /// <summary>
        /// A null argument leaves that registry value unchanged, and zero or negative values are
        /// written as 0. Registry.SetValue stores an int as a DWORD, which is the only type
        /// GetPolicy accepts.
        /// </summary>
        public static void SetPolicy(int? accountExpiration, int? passwordNotChanged, int? notLoggedOn)
        {
            if (accountExpiration != null)
                Registry.SetValue(RegistryKey, AccountExpiration, accountExpiration > 0 ? accountExpiration.Value : 0);

            if (passwordNotChanged != null)
                Registry.SetValue(RegistryKey, PasswordNotChanged, passwordNotChanged > 0 ? passwordNotChanged.Value : 0);

            if (notLoggedOn != null)
                Registry.SetValue(RegistryKey, NotLoggedOn, notLoggedOn > 0 ? notLoggedOn.Value : 0);
        }


        public static InactiveAccountsPolicy GetPolicy()
        {
            // Registry.GetValue returns null when the key is missing and the supplied default when
            // only the value is missing, so both cases end at the default.
            object accountExpiration = Registry.GetValue(RegistryKey, AccountExpiration, DefaultAccountExpiration) ??
                                       DefaultAccountExpiration;
            object passwordNotChanged = Registry.GetValue(RegistryKey, PasswordNotChanged, DefaultPasswordNotChanged) ??
                                        DefaultPasswordNotChanged;
            object notLoggedOn = Registry.GetValue(RegistryKey, NotLoggedOn, DefaultNotLoggedOn) ?? DefaultNotLoggedOn;

            // A value stored as any type other than a DWORD, such as a string, is ignored.
            // Example: a PasswordNotChanged stored as a string yields 120.
            var expiration = accountExpiration is int ? (int) accountExpiration : DefaultAccountExpiration;
            var notChanged = passwordNotChanged is int ? (int) passwordNotChanged : DefaultPasswordNotChanged;
            var inactive = notLoggedOn is int ? (int) notLoggedOn : DefaultNotLoggedOn;

            return new InactiveAccountsPolicy
            {
                AccountExpiratonPeriod = expiration,
                NotLoggedOnPeriod = inactive,
                PasswordNotChangedPeriod = notChanged
            };
        }
    }
}
