/*
 * Each supplied option becomes an entry in the shared Parameters set under its own ParameterId,
 * while each piped identity is stored in Record. BeginProcessing fixes the object type to user and
 * starts the command with Parameters; ProcessRecord passes the current Record for every identity,
 * and EndProcessing finishes the command.
 */
using Microsoft.Practices.Unity;
using System;
using System.Management.Automation;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.Data;

namespace SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets
{
    /// <summary>
    /// Set-MELLEZOUser: applies account and remote-desktop settings to each piped user through the
    /// shared "Object.Set" command.
    /// </summary>
    [Cmdlet(VerbsCommon.Set, "MELLEZOUser", SupportsShouldProcess = true)]
    public class SetUserCmdlet : SetUserBaseCmdlet
    {
        [Parameter(Position = 0, Mandatory = true, ValueFromPipeline = true), ValidateNotNullOrEmpty]
        public IdentityParameter Identity
        { 
            get
            {
                ParameterValue result = Record.Get(ParameterId.TargetIdentity);
                // Yields null instead of attempting a cast when no identity has been stored in
                // Record.
                return !result.IsEmpty ? (IdentityParameter)result.Value : null;
            }
            // Pipeline-bound, so PowerShell writes each input identity to Record just before the
            // ProcessRecord call that passes it on.
            set { Record.Set(ParameterId.TargetIdentity, value); }
        }
        
        [Parameter]
        public DateTime? AccountExpires
        {
            set { Parameters.Set(ParameterId.AccountExpires, value); }
        }
        
        /// <summary>
        /// The booleans, integers and TimeSpans in this class have default values, but PowerShell
        /// calls a setter only for a parameter actually given, so false, 0 or TimeSpan.Zero is
        /// stored only when passed explicitly.
        /// </summary>
        [Parameter]
        public bool PasswordNeverExpires
        {
            set { Parameters.Set(ParameterId.PasswordNeverExpires, value); }
        }
        
        [Parameter]
        public bool UserMustChangePassword
        {
            set { Parameters.Set(ParameterId.UserMustChangePassword, value); }
        }
        
        [Parameter]
        public string TsProfilePath
        {
            set { Parameters.Set(ParameterId.TsProfilePath, value); }
        }
        
        [Parameter]
        public string TsHomeDirectory
        {
            set { Parameters.Set(ParameterId.TsHomeDirectory, value); }
        }
        
        [Parameter]
        public string TsHomeDrive
        {
            set { Parameters.Set(ParameterId.TsHomeDrive, value); }
        }
        
        [Parameter]
        public string TsWorkDirectory
        {
            set { Parameters.Set(ParameterId.TsWorkDirectory, value); }
        }
        
        [Parameter]
        public string TsInitialProgram
        {
            set { Parameters.Set(ParameterId.TsInitialProgram, value); }
        }
        
        [Parameter]
        public TimeSpan TsMaxDisconnectionTime
        {
            set { Parameters.Set(ParameterId.TsMaxDisconnectionTime, value); }
        }
        
        [Parameter]
        public TimeSpan TsMaxConnectionTime
        {
            set { Parameters.Set(ParameterId.TsMaxConnectionTime, value); }
        }
        
        [Parameter]
        public TimeSpan TsMaxIdleTime
        {
            set { Parameters.Set(ParameterId.TsMaxIdleTime, value); }
        }
        
        [Parameter]
        public bool TsAllowLogon
        {
            set { Parameters.Set(ParameterId.TsAllowLogon, value); }
        }
        
        /// <summary>
        /// The Ts integer options are stored without range checks here; any value given, negative
        /// values included, reaches the command.
        /// </summary>
        [Parameter]
        public int TsRemoteControl
        {
            set { Parameters.Set(ParameterId.TsRemoteControl, value); }
        }
        
        [Parameter]
        public int TsReconnectionAction
        {
            set { Parameters.Set(ParameterId.TsReconnectionAction, value); }
        }
		
        [Parameter]
        public int TsBrokenConnectionAction
        {
            set { Parameters.Set(ParameterId.TsBrokenConnectionAction, value); }
        }
        
        [Parameter]
        public bool TsConnectClientDrives
        {
            set { Parameters.Set(ParameterId.TsConnectClientDrives, value); }
        }
        
        [Parameter]
        public bool TsConnectPrinterDrives
        {
            set { Parameters.Set(ParameterId.TsConnectPrinterDrives, value); }
        }
        
        [Parameter]
        public bool TsDefaultToMainPrinter
        {
            set { Parameters.Set(ParameterId.TsDefaultToMainPrinter, value); }
        }

        protected override void BeginProcessing()
        {
            // The type is set after binding, immediately before the command starts, so every run
            // targets user objects.
            Parameters.Set(ParameterId.Type, new[] { "user" });
            GetContainer().Resolve<ICommand>("Object.Set").BeginProcessing(Parameters);
        }
        
        protected override void ProcessRecord()
        {
            GetContainer().Resolve<ICommand>("Object.Set").ProcessRecord(Record);
        }
        
        protected override void EndProcessing()
        {
            GetContainer().Resolve<ICommand>("Object.Set").EndProcessing();
        }
    }
}
