/*
 * A PowerShell cmdlet that lists the groups an object belongs to, optionally including nested
 * membership. Like the group-member cmdlet, it keeps per-object input in Record and shared options
 * in Parameters. Each pipeline stage resolves the command named Object.MemberOf.Get from the
 * container and forwards the matching data to it.
 */
using Microsoft.Practices.Unity;
using System.Management.Automation;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.Data;

namespace SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets
{
	[Cmdlet(VerbsCommon.Get, "MELLEZOMemberOf")]
	public class GetMemberOfCmdlet : BaseGetCmdlet
	{
		/// <summary>
		/// The identity can also be bound by property name from piped objects, not only by value.
		/// </summary>
		[Parameter(Position = 0, Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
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
		[Alias("Nested")]
		public SwitchParameter Indirect
		{ set { Parameters.Set(ParameterId.Nested, value); } }
        
        /// <summary>
        /// No defaults are set here, unlike Get-MELLEZOGroupMember; Parameters are passed on as the
        /// user set them.
        /// </summary>
        protected override void BeginProcessing()
        {
            GetContainer().Resolve<ICommand>("Object.MemberOf.Get").BeginProcessing(Parameters);
        }

        protected override void ProcessRecord()
        {
            GetContainer().Resolve<ICommand>("Object.MemberOf.Get").ProcessRecord(Record);
        }

        protected override void EndProcessing()
        {
            GetContainer().Resolve<ICommand>("Object.MemberOf.Get").EndProcessing();
        }
	}
}
