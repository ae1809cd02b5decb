/*
 * A PowerShell cmdlet that lists the members of a group. Per-object input goes into Record, and
 * options shared by the whole run go into Parameters. Each pipeline stage resolves the command
 * named Group.Member.Get from the container: BeginProcessing passes Parameters once, ProcessRecord
 * passes each Record, and EndProcessing closes the run.
 */
using Microsoft.Practices.Unity;
using System.Management.Automation;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.Data;

namespace SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets
{
	[Cmdlet(VerbsCommon.Get, "MELLEZOGroupMember")]
	public class GetGroupMemberCmdlet : BaseGetCmdlet
	{
		[Parameter(Position = 0, Mandatory = true, ValueFromPipeline = true)]
		[ValidateNotNullOrEmpty]
		public IdentityParameter Identity
		{
			get
			{
				ParameterValue _value = Record.Get(ParameterId.TargetIdentity);
				// An identity that was never set reads as null instead of throwing.
				return _value.IsEmpty ? null : (IdentityParameter)_value.Value;
			}
			set { Record.Set(ParameterId.TargetIdentity, value); }
		}

		[Parameter]
		[Alias("KeepFSP")]		
		public SwitchParameter KeepForeignSecurityPrincipals
		{ set { Parameters.Set(ParameterId.LookupFSP, !value.ToBool()); } }

		[Parameter]
		[Alias("Nested")]
		public SwitchParameter Indirect
		{ set { Parameters.Set(ParameterId.Nested, value); } }

		[Parameter]
		[ValidateNotNullOrEmpty]
		[Alias("ty")]
		public string Type
		{ set { Parameters.Set(ParameterId.Type, value); } }

		[Parameter]
		public SwitchParameter Enabled
		{ set { Parameters.Set(ParameterId.AccountEnabled, value); } }

		[Parameter]
		public SwitchParameter Disabled
		{ set { Parameters.Set(ParameterId.AccountDisabled, value); } }
        
		protected override void BeginProcessing()
		{
			// When the switch was not given, the lookup is enabled by default; an explicit switch,
			// even false, is left as set.
			if (Parameters.Get(ParameterId.LookupFSP).IsEmpty)
				Parameters.Set(ParameterId.LookupFSP, true);

            GetContainer().Resolve<ICommand>("Group.Member.Get").BeginProcessing(Parameters);
        }

        protected override void ProcessRecord()
		{
            GetContainer().Resolve<ICommand>("Group.Member.Get").ProcessRecord(Record);
        }

        protected override void EndProcessing()
		{
            GetContainer().Resolve<ICommand>("Group.Member.Get").EndProcessing();
        }
	}
}
