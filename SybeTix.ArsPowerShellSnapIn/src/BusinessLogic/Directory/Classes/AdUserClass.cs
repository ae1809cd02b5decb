using System;
using System.DirectoryServices;
using System.Management.Automation.Runspaces;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes
{
    /// <summary>
    /// Represents a user object on Active Directory Domain Services.
    /// </summary>
    public class AdUserClass : UserClass
    {
        /// <summary>
        /// Terminal Services settings are read through GetPropertyValue and stored as ints. Account
        /// state is kept as bits of userAccountControl, read and written through GetAttributeValue.
        /// </summary>
        public AdUserClass(IObjectCache cache, IMultiValueAttributeReader reader, IClassFactory classFactory)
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
                // The "as string" cast returns null when the value is missing or is not a string,
                // so a missing path reads as null rather than throwing.
                return Cache.GetPropertyValue("TerminalServicesProfilePath") as string;
            }
            set
            {
                Cache.SetAttributeValue("TerminalServicesProfilePath", value);
            }
        }

        /// <summary>
        /// Gets or sets the user's home directory for a Terminal Services session.
        /// </summary>
        public override string TsHomeDirectory
        {
            get
            {
                return Cache.GetPropertyValue("TerminalServicesHomeDirectory") as string;
            }
            set
            {
                Cache.SetAttributeValue("TerminalServicesHomeDirectory", value);
            }
        }

        /// <summary>
        /// Gets or sets the user's home directory drive for a Terminal Services session.
        /// </summary>
        public override string TsHomeDrive
        {
            get
            {
                return Cache.GetPropertyValue("TerminalServicesHomeDrive") as string;
            }
            set
            {
                Cache.SetAttributeValue("TerminalServicesHomeDrive", value);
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
                // The unboxing cast throws when the cached value is null or not a boxed int. Any
                // value other than 1 reads as false.
                int allowLogon = (int)Cache.GetPropertyValue("AllowLogon");
                return allowLogon == 1;
            }
            set
            {
                int allowLogon = value ? 1 : 0;
                Cache.SetAttributeValue("AllowLogon", allowLogon);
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
                // The cast does not check the value, so an int that RemoteControlType does not
                // define passes through as is.
                return (RemoteControlType)Cache.GetPropertyValue("EnableRemoteControl");
            }
            set
            {
                Cache.SetAttributeValue("EnableRemoteControl", (int)value);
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
                // The attribute holds whole minutes, for example 90 becomes 1 hour 30 minutes. The
                // setter truncates toward zero, so 2 minutes 45 seconds is stored as 2.
                int maxdisconn = (int)Cache.GetPropertyValue("MaxDisconnectionTime");
                return TimeSpan.FromMinutes(maxdisconn);
            }
            set
            {
                Cache.SetAttributeValue("MaxDisconnectionTime", (int)value.TotalMinutes);
            }
        }

        /// <summary>
        /// Gets or sets the maximum duration of user's Terminal Server sessions.
        /// </summary>
        public override TimeSpan TsMaxConnectionTime
        {
            get
            {
                int maxconn = (int)Cache.GetPropertyValue("MaxConnectionTime");
                return TimeSpan.FromMinutes(maxconn);
            }
            set
            {
                Cache.SetAttributeValue("MaxConnectionTime", (int)value.TotalMinutes);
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
                int maxidle = (int)Cache.GetPropertyValue("MaxIdleTime");
                return TimeSpan.FromMinutes(maxidle);
            }
            set
            {
                Cache.SetAttributeValue("MaxIdleTime", (int)value.TotalMinutes);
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
                int value = (int)Cache.GetPropertyValue("ReconnectionAction");
                // Only 1 maps to OriginalComputerOnly; every other value, 0 included, reads as
                // AnyComputer. The setter writes the enum's numeric value unchanged, so a round
                // trip gives OriginalComputerOnly only if that member equals 1.
                return (value == 1) ? ReconnectionActionType.OriginalComputerOnly : ReconnectionActionType.AnyComputer;
            }
            set
            {
                Cache.SetAttributeValue("ReconnectionAction", (int)value);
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
                int value = (int)Cache.GetPropertyValue("BrokenConnectionAction");
                // Only 1 reads as Terminate and anything else reads as Disconnect. The setter
                // writes the raw enum value, so a round trip depends on Terminate being 1.
                return (value == 1) ? BrokenConnectionActionType.Terminate : BrokenConnectionActionType.Disconnect;
            }
            set
            {
                Cache.SetAttributeValue("BrokenConnectionAction", (int)value);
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
                int tsConnectDrivesValue = (int)Cache.GetPropertyValue("ConnectClientDrivesAtLogon");
                return tsConnectDrivesValue == 1;
            }
            set
            {
                int tsConnectDrivesValue = value ? 1 : 0;
                Cache.SetAttributeValue("ConnectClientDrivesAtLogon", tsConnectDrivesValue);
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
                int tsConnectPrintersValue = (int)Cache.GetPropertyValue("ConnectClientPrintersAtLogon");
                return tsConnectPrintersValue == 1;
            }
            set
            {
                int tsConnectPrintersValue = value ? 1 : 0;
                Cache.SetAttributeValue("ConnectClientPrintersAtLogon", tsConnectPrintersValue);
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
                int tsDefMainValue = (int)Cache.GetPropertyValue("DefaultToMainPrinter");
                return tsDefMainValue == 1;
            }
            set
            {
                int tsDefMainValue = value ? 1 : 0;
                Cache.SetAttributeValue("DefaultToMainPrinter", tsDefMainValue);
            }
        }

        /// <summary>
        /// Gets or sets the working directory.
        /// </summary>
        public override string TsWorkDirectory
        {
            get
            {
                return Cache.GetPropertyValue("TerminalServicesWorkDirectory") as string;
            }
            set
            {
                Cache.SetAttributeValue("TerminalServicesWorkDirectory", value);
            }
        }
 
        /// <summary>
        /// Gets or sets the initial program.
        /// </summary>
        public override string TsInitialProgram
        {
            get
            {
                return Cache.GetPropertyValue("TerminalServicesInitialProgram") as string;
            }
            set
            {
                Cache.SetAttributeValue("TerminalServicesInitialProgram", value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the user's account is disabled.
        /// </summary>
        public override bool AccountIsDisabled
        {
            get
            {
                // Bit 0x2 of userAccountControl is the account-disabled flag.
                int uac = (int)Cache.GetAttributeValue("userAccountControl");
                return ((uac & 2) != 0);
            }
            set
            {
                // The full value is read first and only bit 0x2 is changed, so the other flags are
                // kept. For example, 512 becomes 514 when disabled and 512 again when enabled.
                int uac = (int)Cache.GetAttributeValue("userAccountControl");
                uac = value ? (uac | 2) : (uac &~ 2);
                Cache.SetAttributeValue("userAccountControl", uac);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the user's account is locked out.
        /// </summary>
        public override bool AccountIsLockedOut
        {
            get
            {
                // Note: The user's uac should be queried differently because lockout
                // is indicated differently for this user class.
                int uac = (int)Cache.GetAttributeValue("msDS-User-Account-Control-Computed");
                // Bit 0x10 of the computed attribute is the lockout flag. The property has no
                // setter because this attribute is derived; Unlock writes lockoutTime instead.
                return ((uac & 16) != 0);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the user's password never expires.
        /// </summary>
        public override bool PasswordNeverExpires
        {
            get
            {
                int uac = (int)Cache.GetAttributeValue("userAccountControl");
                // Bit 0x10000 is the password-never-expires flag.
                return ((uac & 65536) != 0);
            }
            set
            {
                // Read-modify-write keeps the other bits. For example, 512 with the flag set
                // becomes 66048.
                int uac = (int)Cache.GetAttributeValue("userAccountControl");
                uac = value ? (uac | 65536) : (uac & ~65536);
                Cache.SetAttributeValue("userAccountControl", uac);
            }
        }

        /// <summary>
        /// Unlocks the user's account.
        /// </summary>
        public override void Unlock()
        {
            // Writing 0 to lockoutTime clears the lockout. The computed attribute that
            // AccountIsLockedOut reads then follows from it.
            Cache.SetAttributeValue("lockoutTime", 0);
        }
        #endregion
    }
}
