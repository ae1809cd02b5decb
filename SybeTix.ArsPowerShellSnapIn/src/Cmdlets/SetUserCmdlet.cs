using System;
using System.DirectoryServices;
using System.Management.Automation;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Classes;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using System.Security;
using SybeTix.ArsPowerShellSnapIn.Data;

namespace SybeTix.ArsPowerShellSnapIn.Cmdlets
{
    /// <summary>
    /// This class allows to modify properties of Active Directory user accounts.
    /// </summary>
    [Cmdlet(VerbsCommon.Set, "MELLEZOUser", SupportsShouldProcess = true)]
    public class SetUserCmdlet : UserBasedCmdlet
    {
        #region Local attributes
        private IdentityParameter _identity;
        /// <summary>
        /// _accountExpiresSet records that the parameter was bound at all, so a $null the caller
        /// passes still reaches user.AccountExpires. The nullable field alone cannot tell "not
        /// given" from "given as null".
        /// </summary>
        private DateTime? _accountExpires;
        private bool _accountExpiresSet;
        private bool? _doNotExpirePassword;
        private bool? _userMustChangePassword;

        /// <summary>
        /// Each TS string has a companion flag for the same reason: a null or empty value the
        /// caller passes is still written, while an unbound parameter leaves the attribute alone.
        /// </summary>
        private string _tsProfilePath;
        private bool _tsProfilePathSet;

        private string _tsHomeDirectory;
        private bool _tsHomeDirectorySet;

        private string _tsHomeDrive;
        private bool _tsHomeDriveSet;

        private string _tsWorkDirectory;
        private bool _tsWorkDirectorySet;

        private string _tsInitialProgram;
        private bool _tsInitialProgramSet;


        /// <summary>
        /// The public setters for these take non-nullable types, so a setter never stores null. A
        /// field still null means the parameter was not bound, and _SetTsProperties skips it.
        /// </summary>
        private TimeSpan? _tsMaxDisconnectionTime;
        private TimeSpan? _tsMaxConnectionTime;
        private TimeSpan? _tsMaxIdleTime;
        private bool? _tsAllowLogon;
        private int? _tsRemoteControl;
        private int? _tsReconnectionAction;
        private int? _tsBrokenConnectionAction;
        private bool? _tsConnectClientDrives;
        private bool? _tsConnectPrinterDrives;
        private bool? _tsDefaultToMainPrinter;
        #endregion Local attributes

        #region Input parameters
        /// <summary>
        /// The requested user account to modify.
        /// </summary>
        [ValidateNotNullOrEmpty()]
        [Parameter(Position = 0, Mandatory = true, ValueFromPipeline = true)]
        public IdentityParameter Identity
        {
            get
            {
                return _identity;
            }
            set { _identity = value; }
        }

        /// <summary>
        /// Specifies the user's home folder as a local or UNC path.
        /// </summary>
        [Parameter()]
        public string HomeDirectory
        {
            get
            {
                // These values are kept in the base class's property store through
                // GetPropertyValue and SetPropertyValue, not in a field of this class.
                return (String)GetPropertyValue("homeDirectory");
            }
            set
            {
                SetPropertyValue("homeDirectory", value, true);
            }
        }

        /// <summary>
        /// Specifies the local path of the user's home folder. 
        /// Provide a drive-letter followed by a semicolon.
        /// </summary>
        [Parameter()]
        public string HomeDrive
        {
            get
            {
                return (String)GetPropertyValue("homeDrive");
            }
            set
            {
                SetPropertyValue("homeDrive", value, true);
            }
        }

        /// <summary>
        /// Specifies a path to the user's profile. This value can be a local absolute path or a UNC path.
        /// </summary>
        [Parameter()]
        public string ProfilePath
        {
            get
            {
                return (String)GetPropertyValue("profilePath");
            }
            set
            {
                SetPropertyValue("profilePath", value, true);
            }
        }

        /// <summary>
        /// Specifies the path to the user's logon script.
        /// </summary>
        [Parameter()]
        public string LogonScript
        {
            get
            {
                return (String)GetPropertyValue("scriptPath");
            }
            set
            {
                SetPropertyValue("scriptPath", value, true);
            }
        }

        /// <summary>
        /// Specifies the date on which the account expires.
        /// </summary>
        [Parameter()]
        public DateTime? AccountExpires
        {
            get { return this._accountExpires; }
            set
            {
                // The flag is set even when value is null, so passing $null counts as a change.
                this._accountExpires = value;
                this._accountExpiresSet = true;
            }
        }

        /// <summary>
        /// Sets whether the user's password will expire. 
        /// If this attribute is not equal to 0, this setting overrides domain and OU password expiration policy.
        /// 
        /// Set to $true to prevent user accounts from expiring. 
        /// Set to $false to allow user accounts to expire.
        /// </summary>
        [Parameter()]
        public bool PasswordNeverExpires { set { _doNotExpirePassword = value; } }

        /// <summary>
        /// Determines whether the user must change the password at next logon. 
        /// If this flag is not set, the user may have to change the password at next logon due to password expiration. 
        /// If this flag is not set and password expiration does not apply, the user is not required to change the password at next logon.
        /// 
        /// Set to $true to require users to change their password at next logon. 
        /// Set to $false to prevent users from having to change their password at next logon.
        /// </summary>
        [Parameter()]
        public bool UserMustChangePassword { set { _userMustChangePassword = value; } }

        /// <summary>
        /// The email address of a user.
        /// </summary>
        [Parameter()]
        public string Email { set { SetPropertyValue("mail", value, true); } }
        #endregion Input parameters

        #region Input parameters - TS personal settings
        /// <summary>
        /// Specifies the path of the user's Terminal Services profile. This value can be a local path or a UNC path.
        /// </summary>
        [Parameter()]
        public string TsProfilePath
        {
            get { return _tsProfilePath; }

            set
            {
                _tsProfilePath = value;
                _tsProfilePathSet = true;
            }
        }

        /// <summary>
        /// Specifies the Terminal Services home directory as a local path or a UNC path.
        /// </summary>
        [Parameter()]
        public string TsHomeDirectory
        {
            get { return _tsHomeDirectory; }

            set
            {
                _tsHomeDirectory = value;
                _tsHomeDirectorySet = true;
            }
        }

        /// <summary>
        /// Specifies the drive letter to be associated with the UNC path specified by the TsHomeDirectory property. 
        /// The drive letter is specified in the form of a single letter followed by a colon.
        /// </summary>
        [Parameter()]
        public string TsHomeDrive
        {
            get { return _tsHomeDrive; }

            set
            {
                _tsHomeDrive = value;
                _tsHomeDriveSet = true;
            }
        }

        /// <summary>
        /// Determines a working directory.
        /// </summary>
        [Parameter()]
        public string TsWorkDirectory
        {
            get { return _tsWorkDirectory; }

            set
            {
                _tsWorkDirectory = value;
                _tsWorkDirectorySet = true;
            }
        }

        /// <summary>
        /// Determines the initial program that will run when the user logs on.
        /// </summary>
        [Parameter()]
        public string TsInitialProgram
        {
            get { return _tsInitialProgram; }

            set
            {
                _tsInitialProgram = value;
                _tsInitialProgramSet = true;
            }
        }
        #endregion Input parameters - TS personal settings

        #region Input parameters - TS session settings
        /// <summary>
        /// Specifies the maximum time a user's Terminal Service session can remain disconnected.
        /// Returns <see cref="TimeSpan.MinValue"/> when no value was specified.
        /// </summary>
        [Parameter()]
        public TimeSpan TsMaxDisconnectionTime
        {
            // TimeSpan.MinValue stands for "not set", because the property type is not nullable;
            // the field itself stays null.
            get
            {
                if (_tsMaxDisconnectionTime == null)
                    return TimeSpan.MinValue;
                return (TimeSpan)_tsMaxDisconnectionTime;
            }

            set { _tsMaxDisconnectionTime = value; }
        }

        /// <summary>
        /// Specifies the maximum time a user's Terminal Services session is allowed to run before the session ends.
        /// </summary>
        [Parameter()]
        public TimeSpan TsMaxConnectionTime { set { _tsMaxConnectionTime = value; } }

        /// <summary>
        /// Specifies the maximum time a user's Terminal Services session is allowed to remain idle before the session ends.
        /// </summary>
        [Parameter()]
        public TimeSpan TsMaxIdleTime { set { _tsMaxIdleTime = value; } }

        /// <summary>
        /// Specifies whether the user is allowed to log on to a terminal server.
        /// </summary>
        [Parameter()]
        public bool TsAllowLogon { set { _tsAllowLogon = value; } }

        /// <summary>
        /// Specifies if the user is allowed to remote into the environment. 
        /// Permitted values match the values displayed on the Remote control tab in the user's properties dialog.
        /// </summary>
        [Parameter()]
        public int TsRemoteControl { set { _tsRemoteControl = value; } }

        /// <summary>
        /// Specifies whether users are allowed to reconnect to their sessions, 
        /// and whether they are required to connect to the same client,
        /// from which they disconnected,
        /// or any client.
        /// </summary>
        [Parameter()]
        public int TsReconnectionAction { set { _tsReconnectionAction = value; } }

        /// <summary>
        /// Specifies what action to take when a session limit is reached.
        /// Permited values are specified by <see cref="BrokenConnectionActionType"/> enumaration, 
        /// where <see cref="BrokenConnectionActionType.Disconnect" /> is 0 and <see cref="BrokenConnectionActionType.Terminate" /> is 1.
        /// </summary>
        [Parameter()]
        public int TsBrokenConnectionAction { set { _tsBrokenConnectionAction = value; } }
        #endregion Input parameters - TS session settings

        #region Input parameters - TS environment settings
        /// <summary>
        /// Specifies if client drives are mapped automatically at logon 
        /// when a user logs on to a RDP session.
        /// </summary>
        [Parameter()]
        public bool TsConnectClientDrives { set { _tsConnectClientDrives = value; } }

        /// <summary>
        /// Specifies if client printers are mapped automatically at logon 
        /// when a user logs on to a RDP session.
        /// </summary>
        [Parameter()]
        public bool TsConnectPrinterDrives { set { _tsConnectPrinterDrives = value; } }

        /// <summary>
        /// Specifies if the main client printer will be the default printer when the user logs on to a RDP session.
        /// </summary>
        [Parameter()]
        public bool TsDefaultToMainPrinter { set { _tsDefaultToMainPrinter = value; } }
        #endregion  Input parameters - TS environment settings

        /// <summary>
        /// Copies only the TS settings the caller bound; anything unbound keeps its current value
        /// on the account. Nullable fields are tested for null, and string fields are tested by
        /// their Set flag.
        /// </summary>
        private void _SetTsProperties(LegacyUserObject user)
        {
            if (_tsAllowLogon != null)
                user.TsAllowLogon = (bool)_tsAllowLogon;
            if (_tsBrokenConnectionAction != null)
                user.TsBrokenConnectionAction = (int)_tsBrokenConnectionAction;
            if (_tsConnectClientDrives != null)
                user.TsConnectClientDrives = (bool)_tsConnectClientDrives;
            if (_tsConnectPrinterDrives != null)
                user.TsConnectPrinterDrives = (bool)_tsConnectPrinterDrives;
            if (_tsDefaultToMainPrinter != null)
                user.TsDefaultToMainPrinter = (bool)_tsDefaultToMainPrinter;
            if (_tsHomeDirectorySet)
                user.TsHomeDirectory = _tsHomeDirectory;
            if (_tsHomeDriveSet)
                user.TsHomeDrive = _tsHomeDrive;
            if (_tsInitialProgramSet)
                user.TsInitialProgram = _tsInitialProgram;
            if (_tsMaxConnectionTime != null)
                user.TsMaxConnectionTime = (TimeSpan)_tsMaxConnectionTime;
            if (_tsMaxDisconnectionTime != null)
                user.TsMaxDisconnectionTime = (TimeSpan)_tsMaxDisconnectionTime;
            if (_tsMaxIdleTime != null)
                user.TsMaxIdleTime = (TimeSpan)_tsMaxIdleTime;
            if (_tsProfilePathSet)
                user.TsProfilePath = _tsProfilePath;
            if (_tsReconnectionAction != null)
                user.TsReconnectionAction = (int)_tsReconnectionAction;
            if (_tsRemoteControl != null)
                user.TsRemoteControl = (int)_tsRemoteControl;
            if (_tsWorkDirectorySet)
                user.TsWorkDirectory = _tsWorkDirectory;
        }

        #region Overrides
        /// <summary>
        /// The manager is resolved once here, before any pipeline input, so every user piped in
        /// gets the same manager DN.
        /// </summary>
        protected override void BeginProcessing()
        {
            base.BeginProcessing();
            ArsConnection connection = this.GetConnection();

            if (this.Manager != null)
            {
                LegacyDirectoryObject manager = connection.GetObject(this.Manager);
                // An unknown manager identity is reported through ThrowOnInvalidIdentity before
                // any user is looked up.
                if (manager == null)
                {
                    CommonExceptionHelpers.ThrowOnInvalidIdentity(this.Manager.Value);
                }
                // The resolved DN is stored, not the identity text the caller typed, so any
                // identity form GetObject accepts ends up as a DN.
                this.SetPropertyValue("manager", manager.DN, true);
            }
        }
        #endregion Overrides

        protected override void ProcessRecord()
        {
            ArsConnection connection = this.GetConnection();

            // The "user" argument passes the expected object class to the lookup.
            LegacyUserObject user = connection.GetObject<LegacyUserObject>(Identity, "user");

            if (user == null)
            {
                CommonExceptionHelpers.ThrowOnInvalidIdentity(this.Identity.Value);
            }

            // ShouldProcess comes before any change. Under -WhatIf or a declined -Confirm the
            // account is left untouched and nothing is written to output.
            if (!ShouldProcess(user.DN))
            {
                return;
            }

            if (_accountExpiresSet)
            {
                user.AccountExpires = _accountExpires;
            }

            if (_doNotExpirePassword != null)
            {
                user.PasswordNeverExpires = (bool)_doNotExpirePassword;
            }

            if (_userMustChangePassword != null)
            {
                user.UserMustChangePassword = (bool)_userMustChangePassword;
            }

            this._SetTsProperties(user);

            // UpdateAttributes runs after the typed properties above are set, and before the
            // password and the commit.
            this.UpdateAttributes(user.DirectoryEntry, false);

            // adObjectPasswordWasSet comes from the base class. The password is set only when the
            // caller supplied one, and always before CommitObject.
            if (this.adObjectPasswordWasSet)
            {
                user.SetPassword(this.adObjectCredentials.Password);
            }

            // A null return means the commit gave no warning, and only then is the user written to
            // the pipeline. When there is a warning, the object is not output.
            string warning = this.CommitObject(user.DirectoryEntry);

            if (warning == null)
            {
                IEnvironment localEnvironment = this.GetEnvironment();
                // The output is rebuilt from the DN; the modified user instance is not returned.
                localEnvironment.HostServices.WriteObject(localEnvironment.ObjectBuilder.Build(user.DN));
            }
            else
            {
                WriteWarning(warning);
            }
        }
    }
}
