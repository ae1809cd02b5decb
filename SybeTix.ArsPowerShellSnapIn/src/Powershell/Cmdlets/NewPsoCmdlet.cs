using Microsoft.Practices.Unity;
using System;
using System.Management.Automation;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;
using SybeTix.ArsPowerShellSnapIn.Data;

namespace SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets
{
    /// <summary>
    /// Settings for password settings objects. Each aliased name matches the corresponding msDS-
    /// attribute, so either form can be used on the command line.
    /// </summary>
    public class SetPsoBaseCmdlet : SetObjectBaseCmdlet
    {
        /// <summary>Specifies the precedence used to order conflicting policy settings.</summary>
        [Parameter]
        [Alias("prec", "msDS-PasswordSettingsPrecedence")]
        [ValidateNotNull]
        public int Precedence
        {
            set { Parameters.Set(ParameterId.Precedence, value); }
        }
        /// <summary>
        /// Note that the ParameterId member is spelled ReversibleEncriptionEnabled; the default in
        /// NewPsoCmdlet uses the same key.
        /// </summary>
        [Parameter]
        [Alias("ree", "msDS-PasswordReversibleEncryptionEnabled")]
        [ValidateNotNull]
        public bool ReversibleEncryptionEnabled
        {
            set { Parameters.Set(ParameterId.ReversibleEncriptionEnabled, value); }
        }
        /// <summary>Specifies the number of passwords to remember in the password history.</summary>
        [Parameter]
        [Alias("phl", "msDS-PasswordHistoryLength")]
        [ValidateNotNull]
        public int PasswordHistoryLength
        {
            set { Parameters.Set(ParameterId.PasswordHistoryLength, value); }
        }
        /// <summary>Specifies whether password complexity is enabled.</summary>
        [Parameter]
        [ValidateNotNull]
        [Alias("pce", "msDS-PasswordComplexityEnabled")]
        public bool PasswordComplexityEnabled
        {
            set { Parameters.Set(ParameterId.PasswordComplexityEnabled, value); }
        }

        /// <summary>Specifies the minimum number of characters for a valid password.</summary>
        [Parameter]
        [ValidateNotNull]
        [Alias("mpl", "msDS-MinimumPasswordLength")]
        public int MinimumPasswordLength
        {
            set { Parameters.Set(ParameterId.MinimumPasswordLength, value); }
        }

        /// <summary>Specifies the length of time a password must be used before the user can change it.</summary> 
        [Parameter]
        [ValidateNotNull]
        [Alias("npa", "msDS-MinimumPasswordAge")]
        public TimeSpanAndDaysParameter MinimumPasswordAge
        {
            set { Parameters.Set(ParameterId.MinimumPasswordAge, value); }
        }

        /// <summary>Specifies how long a particular password can be used before the user is required to change it.</summary> 
        [Parameter]
        [ValidateNotNull]
        [Alias("xpa", "msDS-MaximumPasswordAge")]
        public TimeSpanAndDaysParameter MaximumPasswordAge
        {
            set { Parameters.Set(ParameterId.MaximumPasswordAge, value); }
        }

        /// <summary>Specifies the number of failed logons after which the account(s) associated with the password policy will be locked out.</summary>
        [Parameter]
        [ValidateNotNull]
        [Alias("lt", "msDS-LockoutThreshold")]
        public int LockoutThreshold
        {
            // The key is spelled LockoutTreshold; the default in NewPsoCmdlet must use the same
            // key to apply.
            set { Parameters.Set(ParameterId.LockoutTreshold, value); }
        }

        /// <summary>Specifies the length of time in which failed logons are capped and the counter is reset.</summary>
        [Parameter]
        [Alias("rlca", "msDS-LockoutObservationWindow", "LockoutObservationWindow","low")]
        [ValidateNotNull]
        public  TimeSpanAndMinutesParameter ResetLockoutCounterAfter{
            // Measured in minutes (TimeSpanAndMinutesParameter), whereas the password ages use
            // TimeSpanAndDaysParameter.
            set { Parameters.Set(ParameterId.ResetLockoutCounterAfter, value); }
          }

        /// <summary>Specifies the length of time that accounts will be automatically unlocked</summary>
        [Parameter]
        [Alias("ld", "msDS-LockoutDuration")]
        [ValidateNotNull]
        public TimeSpanAndMinutesParameter LockoutDuration{
            set { Parameters.Set(ParameterId.LockoutDuration, value); }
          }
    }

    /// <summary>
    /// Creates a password settings object. ParentContainer is optional here; when it is missing, a
    /// default location is chosen for each record in ProcessRecord.
    /// </summary>
    [Cmdlet(VerbsCommon.New, "MELLEZOPasswordSettingsObject", SupportsShouldProcess = true)]
    public class NewPsoCmdlet : SetPsoBaseCmdlet
    {
        /// <summary>
        /// Not mandatory, unlike the other creation cmdlets; SetDefaultParent fills it in or
        /// rejects its absence.
        /// </summary>
        [Alias("OrganizationalUnit", "OU", "Parent")]
        [ValidateNotNullOrEmpty]
        [Parameter(ValueFromPipelineByPropertyName = true)]
        public IdentityParameter ParentContainer
        {
            // The getter never returns the bound value; SetDefaultParent reads the parent from
            // Record.
            get { return null; }
            set { Record.Set(ParameterId.ParentContainer, value); }
        }

        /// <summary>Specifies the object's common name. You can also refer
        /// to this property by its LDAP display name, cn.</summary>
        [ValidateNotNullOrEmpty]
        [Parameter(Mandatory = true, Position = 0, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        [Alias("n")]
        public string Name
        {
            get { return (string)Record.Get(ParameterId.Name).Value; }
            set { Record.Set(ParameterId.Name, value); }
        }

        /// <summary>
        /// The same targets are linked for every object created in one pipeline run.
        /// </summary>
        [Alias("to", "link","l")]
        [ValidateNotNullOrEmpty]
        [Parameter]
        public  IdentityParameter[] AppliesTo
        {
            set { Parameters.Set(ParameterId.AppliesTo, value); }
        }

        protected override void BeginProcessing()
        {
            // Runs first, so that the functional-level check happens before any parameter is
            // prepared or sent to the create command.
            GetContainer().Resolve<IRequirementsValidator>().Windows2008AdMode();
            Parameters.Set(ParameterId.Create, null);//we use key=create, value=null explicitly in order to pass a flag to server that object isn't created yet, but to be
            // Fixes the class to msDS-PasswordSettings regardless of input.
            Parameters.Set(ParameterId.Type, "msDS-PasswordSettings");
            Parameters.Set(ParameterId.NamingProperty, "CN");

            // init default settings
            SetDefaultValue(ParameterId.Precedence, 1);
            // The defaults use the same ParameterId keys as the setters above, including their
            // spellings; a key mismatch would leave the setting without a default.
            SetDefaultValue(ParameterId.ReversibleEncriptionEnabled, false);
            SetDefaultValue(ParameterId.PasswordHistoryLength, 0);
            SetDefaultValue(ParameterId.PasswordComplexityEnabled, false);
            SetDefaultValue(ParameterId.MinimumPasswordLength, 0);
            // The age defaults are given in days (1 and 42), while the lockout windows below are
            // given in minutes (30 and 30).
            SetDefaultValue(ParameterId.MinimumPasswordAge, new TimeSpanAndDaysParameter(1));
            SetDefaultValue(ParameterId.MaximumPasswordAge, new TimeSpanAndDaysParameter(42));
            SetDefaultValue(ParameterId.LockoutTreshold, 5);
            SetDefaultValue(ParameterId.ResetLockoutCounterAfter, new TimeSpanAndMinutesParameter(30));
            SetDefaultValue(ParameterId.LockoutDuration, new TimeSpanAndMinutesParameter(30));

            // Sent after every default is set, so that the create command sees a complete set of
            // settings.
            GetContainer().Resolve<ICommand>("Object.Create").BeginProcessing(Parameters);
        }

        protected override void ProcessRecord()
        {
            // Resolved for each record because the parent is stored per record; this must run
            // before the record is handed to the create command.
            SetDefaultParent();
            GetContainer().Resolve<ICommand>("Object.Create").ProcessRecord(Record);
        }

        protected override void EndProcessing()
        {
            GetContainer().Resolve<ICommand>("Object.Create").EndProcessing();
        }

        /// <summary>
        /// Ensures a parent exists before creation. On Active Directory a missing parent gets the
        /// standard default location; on any other server type a missing parent causes an exception
        /// instead.
        /// </summary>
        private void SetDefaultParent()
        {
            IDirectory directory = GetContainer().Resolve<IDirectory>();
            IDirectoryInfo directoryInfo = GetContainer().Resolve<IDirectoryInfo>();

            // we have to separate the situation when we connected to "classic" AD and others (like ADAM)
            if (directory.ServerType != ServerType.ActiveDirectory)
            {
                // Without an explicit parent there is no known default location on these servers,
                // so the record fails rather than guessing.
                if (Record.Get(ParameterId.ParentContainer).IsEmpty)
                {
                    // There is no guarantee that we will find the right parent.
                    // So explicitly throw the exception.
                    throw new Exception("For connection type other then 'Active Directory' parent container must be explicitly specified");
                }
            }
            else
            {
                // An explicitly given parent is always kept; only an empty one is replaced.
                if (Record.Get(ParameterId.ParentContainer).IsEmpty)
                {
                    // If parent argument isn't specified, try default location
                    Record.Set(ParameterId.ParentContainer, IdentityParameter.FromDN("CN=Password Settings Container,CN=System," + directoryInfo.DefaultSearchContext));
                }
            }
        }
    }
}
