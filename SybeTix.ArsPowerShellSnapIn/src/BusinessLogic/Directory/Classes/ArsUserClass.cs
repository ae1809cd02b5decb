using System;
using System.DirectoryServices;
using System.Management.Automation.Runspaces;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes
{
    /// <summary>
    /// Represents a user object on Active Directory Domain Services (through ARS).
    /// </summary>
    public class ArsUserClass : UserClass
    {
        /// <summary>
        /// All values go through GetAttributeValue. Flags are stored as booleans rather than 0/1
        /// ints, and session timeouts are stored in milliseconds rather than minutes. The unboxing
        /// casts throw on a null value, except in DeprovisionStatus and TrustedForDelegation.
        /// </summary>
        public ArsUserClass(IObjectCache cache, IMultiValueAttributeReader reader, IClassFactory classFactory)
            : base(cache, reader, classFactory)
        {
        }

        #region IUserClass members

        /// <summary>
        /// Gets or sets the user's profile path for a Terminal Services session.
        /// </summary>
        public override string TsProfilePath
        {
            get
            {
                return Cache.GetAttributeValue("edsaWTSUserConfigTerminalServerProfilePath") as string;
            }
            set
            {
                Cache.SetAttributeValue("edsaWTSUserConfigTerminalServerProfilePath", value);
            }
        }

        /// <summary>
        /// Gets or sets the user's home directory for a Terminal Services session.
        /// </summary>
        public override string TsHomeDirectory
        {
            get
            {
                return Cache.GetAttributeValue("edsaWTSUserConfigTerminalServerHomeDir") as string;
            }
            set
            {
                Cache.SetAttributeValue("edsaWTSUserConfigTerminalServerHomeDir", value);
            }
        }

        /// <summary>
        /// Gets or sets the user's home directory drive for a Terminal Services session.
        /// </summary>
        public override string TsHomeDrive
        {
            get
            {
                return Cache.GetAttributeValue("edsaWTSUserConfigTerminalServerHomeDirDrive") as string;
            }
            set
            {
                Cache.SetAttributeValue("edsaWTSUserConfigTerminalServerHomeDirDrive", value);
            }
        }

        /// <summary>
        /// Gets or sets the value indicating that the Allow logon to Terminal server
        /// option is selected for the user.
        /// </summary>
        public override bool TsAllowLogon
        {
            get
            {
                bool tsDisallow = (bool)Cache.GetAttributeValue("edsaWTSUserConfigDisallowLogonTerminalServer");
                // The attribute stores the inverse setting (disallow logon), so the value is
                // negated on both read and write.
                return ! tsDisallow;
            }
            set
            {
                Cache.SetAttributeValue("edsaWTSUserConfigDisallowLogonTerminalServer", ! value);
            }
        }

        /// <summary>
        /// Gets or sets the value of Terminal Services remote control configuration
        /// for the user.
        /// </summary>
        public override RemoteControlType TsRemoteControl
        {
            get
            {
                // The cast does not check the value, so an int outside RemoteControlType passes
                // through unchanged.
                return (RemoteControlType)Cache.GetAttributeValue("edsaWTSUserConfigShadowingSettings");
            }
            set
            {
                Cache.SetAttributeValue("edsaWTSUserConfigShadowingSettings", (int)value);
            }
        }

        /// <summary>
        /// Gets or sets the maximum time during which user's disconnected Terminal
        /// Server sessions can remain active.
        /// </summary>
        public override TimeSpan TsMaxDisconnectionTime
        {
            get
            {
                int maxdisconn = (int)Cache.GetAttributeValue("edsaWTSUserConfigTimeoutSettingsDisconnections");
                // The attribute holds milliseconds, so 30 minutes is stored as 1,800,000. An int
                // holds at most about 24.8 days (int.MaxValue ms), and the setter drops any
                // fraction of a millisecond.
                return TimeSpan.FromMilliseconds(maxdisconn);
            }
            set
            {
                Cache.SetAttributeValue("edsaWTSUserConfigTimeoutSettingsDisconnections", (int)value.TotalMilliseconds);
            }
        }

        /// <summary>
        /// Gets or sets the maximum duration of user's Terminal Server sessions.
        /// </summary>
        public override TimeSpan TsMaxConnectionTime
        {
            get
            {
                int maxconn = (int)Cache.GetAttributeValue("edsaWTSUserConfigTimeoutSettingsConnections");
                return TimeSpan.FromMilliseconds(maxconn);
            }
            set
            {
                Cache.SetAttributeValue("edsaWTSUserConfigTimeoutSettingsConnections", (int)value.TotalMilliseconds);
            }
        }

        /// <summary>
        /// Gets or sets the time after which user's Terminal Services sessions
        /// with no user input will be automatically disconnected.
        /// </summary>
        public override TimeSpan TsMaxIdleTime
        {
            get
            {
                int maxidle = (int)Cache.GetAttributeValue("edsaWTSUserConfigTimeoutSettingsIdle");
                return TimeSpan.FromMilliseconds(maxidle);
            }
            set
            {
                Cache.SetAttributeValue("edsaWTSUserConfigTimeoutSettingsIdle", (int)value.TotalMilliseconds);
            }
        }

        /// <summary>
        /// Gets or sets the action to take when user reconnects to a disconnected
        /// Terminal Services session.
        /// </summary>
        public override ReconnectionActionType TsReconnectionAction
        {
            get
            {
                bool value = (bool)Cache.GetAttributeValue("edsaWTSUserConfigReconnectSettings");
                // true reads as OriginalComputerOnly and false as AnyComputer.
                return value ? ReconnectionActionType.OriginalComputerOnly : ReconnectionActionType.AnyComputer;
            }
            set
            {
                // Only OriginalComputerOnly writes true; every other enum value writes false.
                Cache.SetAttributeValue("edsaWTSUserConfigReconnectSettings", (value == ReconnectionActionType.OriginalComputerOnly));
            }
        }

        /// <summary>
        /// Gets or sets the action to take when the connection goes down due to hardware
        /// or network failure.
        /// </summary>
        public override BrokenConnectionActionType TsBrokenConnectionAction
        {
            get
            {
                bool value = (bool)Cache.GetAttributeValue("edsaWTSUserConfigBrokenTimeoutSettings");
                // true reads as Terminate and false as Disconnect.
                return value ? BrokenConnectionActionType.Terminate : BrokenConnectionActionType.Disconnect;
            }
            set
            {
                // Only Terminate writes true; every other enum value writes false.
                Cache.SetAttributeValue("edsaWTSUserConfigBrokenTimeoutSettings", (value == BrokenConnectionActionType.Terminate));
            }
        }

        /// <summary>
        /// Gets or sets the value indicating that the User can connect to Client drives
        /// at logon for the user.
        /// </summary>
        public override bool TsConnectClientDrives
        {
            get
            {
                return (bool)Cache.GetAttributeValue("edsaWTSUserConfigDeviceClientDrives");
            }
            set
            {
                Cache.SetAttributeValue("edsaWTSUserConfigDeviceClientDrives", value);
            }
        }

        /// <summary>
        /// Gets or sets the value indicating that the User can connect to Printer drives
        /// at logon for the user.
        /// </summary>
        public override bool TsConnectPrinterDrives
        {
            get
            {
                return (bool)Cache.GetAttributeValue("edsaWTSUserConfigDeviceClientPrinters");
            }
            set
            {
                Cache.SetAttributeValue("edsaWTSUserConfigDeviceClientPrinters", value);
            }
        }

        /// <summary>
        /// Gets or sets the value indicating that the Printer Connect Default to Main
        /// Printer Only option is selected for the user.
        /// </summary>
        public override bool TsDefaultToMainPrinter
        {
            get
            {
                return (bool)Cache.GetAttributeValue("edsaWTSUserConfigDeviceDefaultPrinter");
            }
            set
            {
                Cache.SetAttributeValue("edsaWTSUserConfigDeviceDefaultPrinter", value);
            }
        }

        /// <summary>
        /// Gets or sets the working directory.
        /// </summary>
        public override string TsWorkDirectory
        {
            get
            {
                return Cache.GetAttributeValue("edsaWTSUserConfigWorkingDirectory") as string;
            }
            set
            {
                Cache.SetAttributeValue("edsaWTSUserConfigWorkingDirectory", value);
            }
        }
 
        /// <summary>
        /// Gets or sets the initial program.
        /// </summary>
        public override string TsInitialProgram
        {
            get
            {
                return Cache.GetAttributeValue("edsaWTSUserConfigInitialProgram") as string;
            }
            set
            {
                Cache.SetAttributeValue("edsaWTSUserConfigInitialProgram", value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the user's account is disabled.
        /// </summary>
        public override bool AccountIsDisabled
        {
            get
            {
                return (bool)Cache.GetAttributeValue("edsaAccountIsDisabled");
            }
            set
            {
                Cache.SetAttributeValue("edsaAccountIsDisabled", value);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the user's account is locked out.
        /// </summary>
        public override bool AccountIsLockedOut
        {
            get
            {
                return (bool)Cache.GetAttributeValue("edsaAccountLockedOut");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the user's password never expires.
        /// </summary>
        public override bool PasswordNeverExpires
        {
            get
            {
                return (bool)Cache.GetAttributeValue("edsaPasswordNeverExpires");
            }
            set
            {
                Cache.SetAttributeValue("edsaPasswordNeverExpires", value);
            }
        }

        /// <summary>
        /// Gets the report on deprovisioning this user.
        /// </summary>
        public override string DeprovisionReportXml
        {
            get
            {
                // Null when the user has no deprovisioning report.
                return Cache.GetAttributeValue("edsvaDeprovisionReportXML") as string;
            }
        }

        /// <summary>
        /// Gets the deprovisioning status of the user.
        /// </summary>
        public override UserDeprovisionStatus DeprovisionStatus
        {
            get
            {
                object val = Cache.GetAttributeValue("edsvaDeprovisionStatus");
                // A missing attribute reads as NotDeprovisioned. Otherwise the value must be a
                // boxed int, and ints that the enum does not define pass through unchecked.
                return (val == null) ? UserDeprovisionStatus.NotDeprovisioned : (UserDeprovisionStatus)(int)val;
            }
        }

        /// <summary>
        /// Indicates whether the user account is trusted for delegation.
        /// </summary>
        public override bool TrustedForDelegation
        {
            get
            {
                object val = Cache.GetAttributeValue("edsaAccountIsTrustedForDelegation");
                // A missing attribute reads as false instead of throwing.
                return (val == null) ? false : (bool)val;
            }
            set
            {
                Cache.SetAttributeValue("edsaAccountIsTrustedForDelegation", value);
            }
        }
        
        /// <summary>
        /// Unlocks the user's account.
        /// </summary>
        public override void Unlock()
        {
            // Unlock writes false to the same attribute that AccountIsLockedOut reads.
            Cache.SetAttributeValue("edsaAccountLockedOut", false);
        }

        /// <summary>
        /// Provides the user's new password to be set in the directory.
        /// </summary>
        /// <param name="password">New password, in clear text.</param>
        public override void SetPassword(string password)
        {
            Cache.SetAttributeValue("edsaPassword", password);
        }
        #endregion
    }
}
