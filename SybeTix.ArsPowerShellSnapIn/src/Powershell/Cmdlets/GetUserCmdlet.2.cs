/*
 * Collects user-search criteria from PowerShell parameters into the shared Parameters store, each
 * keyed by a ParameterId. It then forwards the begin, record and end pipeline phases to the
 * command registered as "Object.Get". The order that matters is that PowerShell binds parameters
 * first, BeginProcessing fixes the object type and passes the filled store, and later phases pass
 * only the current record or nothing.
 */
using System;
using System.Management.Automation;
using Microsoft.Practices.Unity;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;

namespace SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets
{
    /// <summary>
    /// Get-MELLEZOUser gathers user-specific filters into Parameters and hands every pipeline phase to
    /// the generic "Object.Get" command.
    /// </summary>
    [Cmdlet("Get", "MELLEZOUser")]
    public class GetUserCmdlet : BaseGetActiveDirectoryObjectCmdlet
    {
        /// <summary>
        /// Every parameter is write-only: its setter only records the bound value in Parameters,
        /// and the filter is built later by the Object.Get command. Parameters that are not bound
        /// never reach the store.
        /// </summary>
        [Alias("mgr")]
        [Parameter]
        public Data.IdentityParameter Manager
        {
            set { Parameters.Set(ParameterId.Manager, value); }
        }

        /// <summary>
        /// Several aliases are the LDAP attribute names ("l", "sn", "givenName", "telephoneNumber",
        /// "info" and others), so users can pass the AD attribute name as the parameter name.
        /// </summary>
        [Parameter]
        [Alias("l")]
        public string[] City
        {
            set { Parameters.Set(ParameterId.City, value); }
        }

        [Parameter]
        public string[] Company
        {
            set { Parameters.Set(ParameterId.Company, value); }
        }

        [Parameter]
        [Alias("dept")]
        public string[] Department
        {
            set { Parameters.Set(ParameterId.Department, value); }
        }

        [Parameter]
        [Alias("facsimileTelephoneNumber")]
        public string[] Fax
        {
            set { Parameters.Set(ParameterId.Fax, value); }
        }

        [Parameter]
        [Alias("givenName", "fn")]
        public string[] FirstName
        {
            set { Parameters.Set(ParameterId.FirstName, value); }
        }

        [Alias("hp")]
        [Parameter]
        public string[] HomePhone
        {
            set { Parameters.Set(ParameterId.HomePhone, value); }
        }

        [Parameter]
        [Alias("i")]
        public string[] Initials
        {
            set { Parameters.Set(ParameterId.Initials, value); }
        }

        [Alias("sn", "ln")]
        [Parameter]
        public string[] LastName
        {
            set { Parameters.Set(ParameterId.LastName, value); }
        }

        [Alias("mobile")]
        [Parameter]
        public string[] MobilePhone
        {
            set { Parameters.Set(ParameterId.MobilePhone, value); }
        }

        [Parameter]
        [Alias("info")]
        public string[] Notes
        {
            set { Parameters.Set(ParameterId.Notes, value); }
        }

        [Alias("physicalDeliveryOfficeName")]
        [Parameter]
        public string[] Office
        {
            set { Parameters.Set(ParameterId.Office, value); }
        }

        [Parameter]
        public string[] Pager
        {
            set { Parameters.Set(ParameterId.Pager, value); }
        }

        [Parameter]
        [Alias("telephoneNumber")]
        public string[] PhoneNumber
        {
            set { Parameters.Set(ParameterId.PhoneNumber, value); }
        }

        [Parameter]
        public string[] PostalCode
        {
            set { Parameters.Set(ParameterId.PostalCode, value); }
        }

        [Parameter]
        public string[] PostOfficeBox
        {
            set { Parameters.Set(ParameterId.PostOfficeBox, value); }
        }

        /// <summary>
        /// "LogonName" and "san" both bind here and store under ParameterId.SamAccountName.
        /// </summary>
        [Alias("san", "LogonName")]
        [Parameter]
        public string[] SamAccountName
        {
            set { Parameters.Set(ParameterId.SamAccountName, value); }
        }

        [Alias("st")]
        [Parameter]
        public string[] StateOrProvince
        {
            set { Parameters.Set(ParameterId.StateOrProvince, value); }
        }

        [Parameter]
        public string[] StreetAddress
        {
            set { Parameters.Set(ParameterId.StreetAddress, value); }
        }

        [Alias("ti")]
        [Parameter]
        public string[] Title
        {
            set { Parameters.Set(ParameterId.Title, value); }
        }

        [Parameter]
        [Alias("upn")]
        public string[] UserPrincipalName
        {
            set { Parameters.Set(ParameterId.UserPrincipalName, value); }
        }

        [Parameter]
        [Alias("wWWHomePage")]
        public string[] WebPage
        {
            set { Parameters.Set(ParameterId.WebPage, value); }
        }

        [Parameter]
        public string[] HomeDirectory
        {
            set { Parameters.Set(ParameterId.HomeDirectory, value); }
        }

        [Parameter]
        public string[] HomeDrive
        {
            set { Parameters.Set(ParameterId.HomeDrive, value); }
        }

        [Parameter]
        public string[] ProfilePath
        {
            set { Parameters.Set(ParameterId.ProfilePath, value); }
        }

        [Parameter]
        public string[] LogonScript
        {
            set { Parameters.Set(ParameterId.LogonScript, value); }
        }

        [Parameter]
        public string[] Email
        {
            set { Parameters.Set(ParameterId.Email, value); }
        }

        [Parameter]
        public string[] ProxyAddress
        {
            set { Parameters.Set(ParameterId.ProxyAddress, value); }
        }

        /// <summary>
        /// PowerShell rejects a null array, an empty array or a null or empty element before the
        /// setter runs. ProxyAddress has no such check.
        /// </summary>
        [ValidateNotNullOrEmpty]
        [Parameter]
        public string[] PrimaryProxyAddress
        {
            set { Parameters.Set(ParameterId.PrimaryProxyAddress, value); }
        }

        [ValidateNotNullOrEmpty]
        [Parameter]
        public string[] SecondaryProxyAddress
        {
            set { Parameters.Set(ParameterId.SecondaryProxyAddress, value); }
        }

        /// <summary>
        /// The setter stores the SwitchParameter struct itself, not a bool, and the key is
        /// AccountDisabled rather than a name matching the parameter.
        /// </summary>
        [Parameter]
        public SwitchParameter Disabled
        {
            set { Parameters.Set(ParameterId.AccountDisabled, value); }
        }

        /// <summary>
        /// Enabled and Disabled are stored under separate keys, and nothing here stops both from
        /// being given.
        /// </summary>
        [Parameter]
        public SwitchParameter Enabled
        {
            set { Parameters.Set(ParameterId.AccountEnabled, value); }
        }

        [Parameter]
        public SwitchParameter Locked
        {
            set { Parameters.Set(ParameterId.AccountLocked, value); }
        }

        /// <summary>
        /// DateTime is a value type, so this key is set only when the user binds the parameter;
        /// there is no null to signal "not given".
        /// </summary>
        [Parameter(HelpMessageResourceId = "AccountExpiresBeforeHelpMessage")]
        public DateTime AccountExpiresBefore
        {
            set { Parameters.Set(ParameterId.AccountExpiresBefore, value); }
        }

        [Parameter(HelpMessageResourceId = "AccountExpiresAfterHelpMessage")]
        public DateTime AccountExpiresAfter
        {
            set { Parameters.Set(ParameterId.AccountExpiresAfter, value); }
        }

        [Parameter(HelpMessageResourceId = "AccountNeverExpiresHelpMessage")]
        public SwitchParameter AccountNeverExpires
        {
            set { Parameters.Set(ParameterId.AccountNeverExpires, value); }
        }

        /// <summary>
        /// The key is AccountPasswordNeverExpires, which does not match the parameter name.
        /// </summary>
        [Parameter]
        public SwitchParameter PasswordNeverExpires
        {
            set { Parameters.Set(ParameterId.AccountPasswordNeverExpires, value); }
        }

        /// <summary>
        /// Unlike the other switches, this one is cast to bool before it is stored, so the value
        /// under ParameterId.Inactive is a bool and not a SwitchParameter.
        /// </summary>
        [Parameter]
        public SwitchParameter Inactive
        {
            set { Parameters.Set(ParameterId.Inactive, (bool)value); }
        }

        /// <summary>
        /// The integer period parameters store whatever value is bound, with no range check here.
        /// ExpiredFor and NotLoggedOnFor map to keys with an Account prefix.
        /// </summary>
        [Parameter]
        public int InactiveFor
        {
            set { Parameters.Set(ParameterId.InactiveFor, value); }
        }

        [Parameter]
        public int ExpiredFor
        {
            set { Parameters.Set(ParameterId.AccountExpiredFor, value); }
        }

        [Parameter]
        public int NotLoggedOnFor
        {
            set { Parameters.Set(ParameterId.AccountNotLoggedOnFor, value); }
        }

        [Parameter]
        public int PasswordNotChangedFor
        {
            set { Parameters.Set(ParameterId.PasswordNotChangedFor, value); }
        }

        protected override void BeginProcessing()
        {
            // The type must be set before the store is handed over, because the generic command
            // decides from Parameters which objects to search for.
            Parameters.Set(ParameterId.Type, "user");
            // Each phase resolves "Object.Get" again instead of keeping it in a field. Any state
            // the command holds between phases therefore lasts only if the container returns the
            // same instance each time.
            ICommand command = GetContainer().Resolve<ICommand>("Object.Get");
            command.BeginProcessing(Parameters);
        }

        protected override void ProcessRecord()
        {
            ICommand command = GetContainer().Resolve<ICommand>("Object.Get");
            // Only the current pipeline Record is passed here; the filters were already given to
            // the command in BeginProcessing.
            command.ProcessRecord(Record);
        }

        protected override void EndProcessing()
        {
            ICommand command = GetContainer().Resolve<ICommand>("Object.Get");
            // EndProcessing lets the generic command finish any work it left from the earlier
            // phases.
            command.EndProcessing();
        }
    }
}
