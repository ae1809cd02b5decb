/*
 * Gets password settings objects, with filters for each policy setting such as precedence, history
 * length, password ages and lockout values. Each setter stores its value in Parameters under a
 * ParameterId. BeginProcessing builds one GetPsoCommand from those values and the environment, and
 * ProcessRecord forwards every record to it.
 */
using System.DirectoryServices;
using System.Management.Automation;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;

namespace SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets
{
    [Cmdlet(VerbsCommon.Get,"MELLEZOPasswordSettingsObject")]
    public class GetPsoCmdlet: BaseGetActiveDirectoryObjectCmdlet
    {
        #region Internal variables

        private GetPsoCommand _command;

        #endregion Internal variables

        #region Parameters

        /// <summary>
        /// Each parameter has a short alias and the matching msDS- directory attribute name as
        /// aliases. Callers may use the property name, the short form or the attribute name.
        /// </summary>
        [Parameter]
        [ValidateNotNull]
        [Alias("prec", "msDS-PasswordSettingsPrecedence")]
        public int Precedence
        {
            set { Parameters.Set(ParameterId.Precedence, value); }
        }

        [Parameter]
        [ValidateNotNull]
        [Alias("ree", "msDS-PasswordReversibleEncryptionEnabled")]
        public bool ReversibleEncryptionEnabled
        {
            set { Parameters.Set(ParameterId.ReversibleEncriptionEnabled, value); }
        }

        [Parameter]
        [ValidateNotNull]
        [Alias("phl", "msDS-PasswordHistoryLength")]
        public int PasswordHistoryLength
        {
            set { Parameters.Set(ParameterId.PasswordHistoryLength, value); }
        }

        [Parameter]
        [ValidateNotNull]
        [Alias("pce", "msDS-PasswordComplexityEnabled")]
        public bool PasswordComplexityEnabled
        {
            set { Parameters.Set(ParameterId.PasswordComplexityEnabled, value); }
        }

        [Parameter]
        [ValidateNotNull]
        [Alias("mpl", "msDS-MinimumPasswordLength")]
        public int MinimumPasswordLength
        {
            set { Parameters.Set(ParameterId.MinimumPasswordLength, value); }
        }

        /// <summary>
        /// The two age filters bind through TimeSpanAndDaysParameter, while the lockout window and
        /// duration below use TimeSpanAndMinutesParameter. PowerShell converts the argument into
        /// that type before the setter stores it.
        /// </summary>
        [Parameter]
        [ValidateNotNull]
        [Alias("npa", "msDS-MinimumPasswordAge")]
        public TimeSpanAndDaysParameter MinimumPasswordAge
        {
            set { Parameters.Set(ParameterId.MinimumPasswordAge, value); }
        }

        [Parameter]
        [ValidateNotNull]
        [Alias("xpa", "msDS-MaximumPasswordAge")]
        public TimeSpanAndDaysParameter MaximumPasswordAge
        {
            set { Parameters.Set(ParameterId.MaximumPasswordAge, value); }
        }

        [Parameter]
        [ValidateNotNull]
        [Alias("lt", "msDS-LockoutThreshold")]
        public int LockoutThreshold
        {
            set { Parameters.Set(ParameterId.LockoutTreshold, value); }
        }

        /// <summary>
        /// This parameter answers to four aliases, including msDS-LockoutObservationWindow and
        /// LockoutObservationWindow, so scripts written against either name bind here.
        /// </summary>
        [Parameter]
        [ValidateNotNull]
        [Alias("rlca", "msDS-LockoutObservationWindow", "LockoutObservationWindow", "low")]
        public TimeSpanAndMinutesParameter ResetLockoutCounterAfter
        {
            set { Parameters.Set(ParameterId.ResetLockoutCounterAfter, value); }
        }

        [Parameter]
        [ValidateNotNull]
        [Alias("ld", "msDS-LockoutDuration")]
        public TimeSpanAndMinutesParameter LockoutDuration
        {
            set { Parameters.Set(ParameterId.LockoutDuration, value); }
        }

        #endregion Parameters

        #region BaseCmdlet specialization

        protected override void BeginProcessing()
        {
            // BeginProcessing runs once after binding, so the command sees every filter supplied
            // on the command line.
            _command = new GetPsoCommand(GetEnvironment(), Parameters);
            _command.BeginProcessing();
        }

        /// <summary>
        /// The same command instance handles each record. If BeginProcessing had not run, _command
        /// would be null here.
        /// </summary>
        protected override void ProcessRecord() { _command.ProcessRecord(Record); }

        #endregion BaseCmdlet specialization
    }
}
