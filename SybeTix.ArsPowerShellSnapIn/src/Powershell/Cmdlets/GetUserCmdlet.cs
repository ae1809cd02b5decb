using System;
using System.Management.Automation;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands;
using SybeTix.ArsPowerShellSnapIn.Data;
using SybeTix.ArsPowerShellSnapIn.Powershell.Commands;

namespace SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets
{
    /// <summary>
    /// Get-MELLEZOUser: filters from the named parameters below are collected into Parameters and
    /// handed to GetUserCommand, which runs the search.
    /// </summary>
    [Cmdlet(VerbsCommon.Get, "MELLEZOUser")]
    public class GetUserCmdlet : BaseGetActiveDirectoryObjectCmdlet
    {
        /// <summary>
        /// Created in BeginProcessing and used by every ProcessRecord call; it stays null until
        /// then.
        /// </summary>
        private GetUserCommand _command;

        /// <summary>
        /// A setter runs only for a parameter the caller actually supplies, so Parameters holds
        /// entries only for those. None of these parameters takes pipeline input, so all are bound
        /// before BeginProcessing. The properties have no getters, so their values can be read back
        /// only through Parameters.
        /// </summary>
        [Parameter]
        [Alias("mgr")]
        public IdentityParameter Manager
        {
            // Manager is the only IdentityParameter here. It is stored as that object, with no
            // conversion in this setter.
            set { Parameters.Set(BusinessLogic.ParameterId.Manager, value); }
        }

        /// <summary>
        /// Aliases let callers use LDAP attribute names or short forms, such as -l for City or -sn
        /// and -ln for LastName. PowerShell binds any of them to the same property.
        /// </summary>
        [Parameter]
        [Alias("l")]
        public string City
        {
            set { Parameters.Set(BusinessLogic.ParameterId.City, value); }
        }

        [Parameter]
        public string Company
        {
            set { Parameters.Set(BusinessLogic.ParameterId.Company, value); }
        }

        [Parameter]
        [Alias("dept")]
        public string Department
        {
            set { Parameters.Set(BusinessLogic.ParameterId.Department, value); }
        }

        /// <summary>
        /// -facsimileTelephoneNumber and -Fax bind the same property, so PowerShell rejects a call
        /// that gives both.
        /// </summary>
        [Parameter]
        [Alias("facsimileTelephoneNumber")]
        public string Fax
        {
            set { Parameters.Set(BusinessLogic.ParameterId.Fax, value); }
        }

        [Parameter]
        [Alias("givenName", "fn")]
        public string FirstName
        {
            set { Parameters.Set(BusinessLogic.ParameterId.FirstName, value); }
        }

        [Parameter]
        [Alias("hp")]
        public string HomePhone
        {
            set { Parameters.Set(BusinessLogic.ParameterId.HomePhone, value); }
        }

        [Parameter]
        [Alias("i")]
        public string Initials
        {
            set { Parameters.Set(BusinessLogic.ParameterId.Initials, value); }
        }

        [Parameter]
        [Alias("sn", "ln")]
        public string LastName
        {
            set { Parameters.Set(BusinessLogic.ParameterId.LastName, value); }
        }

        [Parameter]
        [Alias("mobile")]
        public string MobilePhone
        {
            set { Parameters.Set(BusinessLogic.ParameterId.MobilePhone, value); }
        }

        [Parameter]
        [Alias("info")]
        public string Notes
        {
            set { Parameters.Set(BusinessLogic.ParameterId.Notes, value); }
        }

        [Parameter]
        [Alias("physicalDeliveryOfficeName")]
        public string Office
        {
            set { Parameters.Set(BusinessLogic.ParameterId.Office, value); }
        }

        [Parameter]
        public string Pager
        {
            set { Parameters.Set(BusinessLogic.ParameterId.Pager, value); }
        }

        [Parameter]
        [Alias("telephoneNumber")]
        public string PhoneNumber
        {
            set { Parameters.Set(BusinessLogic.ParameterId.PhoneNumber, value); }
        }

        [Parameter]
        public string PostalCode
        {
            set { Parameters.Set(BusinessLogic.ParameterId.PostalCode, value); }
        }

        [Parameter]
        public string PostOfficeBox
        {
            set { Parameters.Set(BusinessLogic.ParameterId.PostOfficeBox, value); }
        }

        /// <summary>
        /// -LogonName maps to SamAccountName, not to UserPrincipalName, which has its own -upn
        /// alias.
        /// </summary>
        [Parameter]
        [Alias("san", "LogonName")]
        public string SamAccountName
        {
            set { Parameters.Set(BusinessLogic.ParameterId.SamAccountName, value); }
        }

        [Parameter]
        [Alias("st")]
        public string StateOrProvince
        {
            set { Parameters.Set(BusinessLogic.ParameterId.StateOrProvince, value); }
        }

        [Parameter]
        public string StreetAddress
        {
            set { Parameters.Set(BusinessLogic.ParameterId.StreetAddress, value); }
        }

        [Parameter]
        [Alias("ti")]
        public string Title
        {
            set { Parameters.Set(BusinessLogic.ParameterId.Title, value); }
        }

        [Parameter]
        [Alias("upn")]
        public string UserPrincipalName
        {
            set { Parameters.Set(BusinessLogic.ParameterId.UserPrincipalName, value); }
        }

        [Parameter]
        [Alias("wWWHomePage")]
        public string WebPage
        {
            set { Parameters.Set(BusinessLogic.ParameterId.WebPage, value); }
        }

        [Parameter]
        public string HomeDirectory
        {
            set { Parameters.Set(BusinessLogic.ParameterId.HomeDirectory, value); }
        }

        [Parameter]
        public string HomeDrive
        {
            set { Parameters.Set(BusinessLogic.ParameterId.HomeDrive, value); }
        }

        [Parameter]
        public string ProfilePath
        {
            set { Parameters.Set(BusinessLogic.ParameterId.ProfilePath, value); }
        }

        [Parameter]
        public string LogonScript
        {
            set { Parameters.Set(BusinessLogic.ParameterId.LogonScript, value); }
        }

        [Parameter]
        public string Email
        {
            set { Parameters.Set(BusinessLogic.ParameterId.Email, value); }
        }

        /// <summary>
        /// Disabled and Enabled are separate switches stored under different IDs, and this class
        /// does not stop both being given. A switch passed as -Disabled:$false still runs the
        /// setter, which stores a false SwitchParameter.
        /// </summary>
        [Parameter]
        public SwitchParameter Disabled
        {
            set { Parameters.Set(BusinessLogic.ParameterId.AccountDisabled, value); }
        }

        [Parameter]
        public SwitchParameter Enabled
        {
            set { Parameters.Set(BusinessLogic.ParameterId.AccountEnabled, value); }
        }

        [Parameter]
        public SwitchParameter Locked
        {
            set { Parameters.Set(BusinessLogic.ParameterId.AccountLocked, value); }
        }

        /// <summary>
        /// The help text for these DateTime filters comes from a resource entry named by
        /// HelpMessageResourceId rather than from literal text.
        /// </summary>
        [Parameter(HelpMessageResourceId = "AccountExpiresBeforeHelpMessage")]
        public DateTime AccountExpiresBefore
        {
            // The DateTime is stored as given, with its Kind untouched. No time-zone or Integer8
            // conversion happens here.
            set { Parameters.Set(BusinessLogic.ParameterId.AccountExpiresBefore, value); }
        }

        [Parameter(HelpMessageResourceId = "AccountExpiresAfterHelpMessage")]
        public DateTime AccountExpiresAfter
        {
            set { Parameters.Set(BusinessLogic.ParameterId.AccountExpiresAfter, value); }
        }

        /// <summary>
        /// This switch can be given together with the two date bounds; this class does not check
        /// that combination.
        /// </summary>
        [Parameter(HelpMessageResourceId = "AccountNeverExpiresHelpMessage")]
        public SwitchParameter AccountNeverExpires
        {
            set { Parameters.Set(BusinessLogic.ParameterId.AccountNeverExpires, value); }
        }

        [Parameter]
        public SwitchParameter PasswordNeverExpires
        {
            set { Parameters.Set(BusinessLogic.ParameterId.AccountPasswordNeverExpires, value); }
        }

        /// <summary>
        /// GetEnvironment is called once here, and that same environment serves the command for all
        /// records.
        /// </summary>
        protected override void BeginProcessing()
        {
            _command = new GetUserCommand(
                this.GetEnvironment(),
                Parameters);

            _command.BeginProcessing();
        }

        /// <summary>
        /// Runs once per pipeline input object, or once when there is no input. Record is passed on
        /// without being checked.
        /// </summary>
        protected override void ProcessRecord()
        {
            _command.ProcessRecord(Record);
        }
    }
}
