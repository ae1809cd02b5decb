/*
 * Implements Get-MELLEZOPasswordSettingsObject, which searches password settings objects through
 * the same "Object.Get" command as the other Get cmdlets. Properties store their values in the
 * inherited Parameters collection, most of them as arrays so that one filter can carry several
 * values. BeginProcessing first runs a requirements check resolved from the container, then fixes
 * Type to msDS-PasswordSettings and passes the collection on.
 */
using Microsoft.Practices.Unity;
using System.Management.Automation;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;

namespace SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets
{
    [Cmdlet(VerbsCommon.Get, "MELLEZOPasswordSettingsObject")]
    public class GetPsoCmdlet : BaseGetActiveDirectoryObjectCmdlet
    {
        /// <summary>
        /// The aliases include the directory attribute names, so a caller can filter by the short
        /// alias, the attribute name or the property name.
        /// </summary>
        [Parameter]
        [Alias("prec", "msDS-PasswordSettingsPrecedence")]
        [ValidateNotNull]
        public int[] Precedence
        {
            set { Parameters.Set(ParameterId.Precedence, value); }
        }

        [Parameter]
        [Alias("ree", "msDS-PasswordReversibleEncryptionEnabled")]
        [ValidateNotNull]
        public bool ReversibleEncryptionEnabled
        {
            // The two enabled flags are single bool values rather than arrays; once given, false
            // is stored as well as true.
            set { Parameters.Set(ParameterId.ReversibleEncriptionEnabled, value); }
        }

        [ValidateNotNull]
        [Alias("phl", "msDS-PasswordHistoryLength")]
        [Parameter]
        public int[] PasswordHistoryLength
        {
            set { Parameters.Set(ParameterId.PasswordHistoryLength, value); }
        }

        [Parameter]
        [Alias("pce", "msDS-PasswordComplexityEnabled")]
        [ValidateNotNull]
        public bool PasswordComplexityEnabled
        {
            set { Parameters.Set(ParameterId.PasswordComplexityEnabled, value); }
        }

        [Alias("mpl", "msDS-MinimumPasswordLength")]
        [Parameter]
        [ValidateNotNull]
        public int[] MinimumPasswordLength
        {
            set { Parameters.Set(ParameterId.MinimumPasswordLength, value); }
        }

        /// <summary>
        /// Age parameters use the days-typed wrapper, while the lockout window and duration below
        /// use the minutes-typed one; any conversion of the values lives in those types.
        /// </summary>
        [ValidateNotNull]
        [Parameter]
        [Alias("npa", "msDS-MinimumPasswordAge")]
        public TimeSpanAndDaysParameter[] MinimumPasswordAge
        {
            set { Parameters.Set(ParameterId.MinimumPasswordAge, value); }
        }

        [Parameter]
        [Alias("xpa", "msDS-MaximumPasswordAge")]
        [ValidateNotNull]
        public TimeSpanAndDaysParameter[] MaximumPasswordAge
        {
            set { Parameters.Set(ParameterId.MaximumPasswordAge, value); }
        }

        [Alias("lt", "msDS-LockoutThreshold")]
        [Parameter]
        [ValidateNotNull]
        public int[] LockoutThreshold
        {
            set { Parameters.Set(ParameterId.LockoutTreshold, value); }
        }

        /// <summary>
        /// ResetLockoutCounterAfter also answers to LockoutObservationWindow and to its attribute
        /// name msDS-LockoutObservationWindow.
        /// </summary>
        [ValidateNotNull]
        [Parameter]
        [Alias("rlca", "msDS-LockoutObservationWindow", "LockoutObservationWindow", "low")]
        public TimeSpanAndMinutesParameter[] ResetLockoutCounterAfter
        {
            set { Parameters.Set(ParameterId.ResetLockoutCounterAfter, value); }
        }

        [ValidateNotNull]
        [Alias("ld", "msDS-LockoutDuration")]
        [Parameter]
        public TimeSpanAndMinutesParameter[] LockoutDuration
        {
            set { Parameters.Set(ParameterId.LockoutDuration, value); }
        }

        protected override void BeginProcessing()
        {
            // The check runs before Type is set and before the command starts, so an exception
            // from it ends BeginProcessing with nothing passed to the command.
            GetContainer().Resolve<IRequirementsValidator>().Windows2008AdMode();
            Parameters.Set(ParameterId.Type, "msDS-PasswordSettings");
            GetContainer().Resolve<ICommand>("Object.Get").BeginProcessing(Parameters);
        }

        protected override void ProcessRecord()
        {
            GetContainer().Resolve<ICommand>("Object.Get").ProcessRecord(Record);
        }

        protected override void EndProcessing()
        {
            GetContainer().Resolve<ICommand>("Object.Get").EndProcessing();
        }
    }
}
