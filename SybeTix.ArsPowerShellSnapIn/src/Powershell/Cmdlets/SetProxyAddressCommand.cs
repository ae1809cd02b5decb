/*
 * Cmdlet that replaces proxy addresses matching the From pattern on each piped target, either a
 * directory object (the Object set) or a set of pending address changes (the Changes set). From,
 * the optional To and the MakePrimary switch are stored once in Parameters, so the same
 * replacement applies to every record. The target arrives per record through Record. An
 * ICommandService from a lazily built Unity container does the work, its state threaded from
 * PreProcess through each ProcessRecord to PostProcess.
 */
using System;
using System.Management.Automation;
using Microsoft.Practices.Unity;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.Configuration;
using SybeTix.ArsPowerShellSnapIn.UI;

namespace SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets
{
	[Cmdlet(VerbsCommon.Set, "MELLEZOProxyAddress", SupportsShouldProcess = true)]
	public class SetProxyAddressCommand : ParameterizedCmdlet
	{
		#region Cmdlet parameters

		[ValidateNotNull]
		[Parameter(Mandatory = true, ValueFromPipeline = true, ParameterSetName = "Changes")]
		public ProxyAddressChangesUI CurrentAddresses
		{
			get { return GetRecordValue<ProxyAddressChangesUI>(ParameterId.CurrentAddresses); }
			set { Record.Set(ParameterId.CurrentAddresses, value); }
		}


		[ValidateNotNull]
		[Parameter(Mandatory = true, ValueFromPipeline = true, ParameterSetName = "Object")]
		public IGenericDirectoryObject DirObject
		{
			get { return GetRecordValue<IGenericDirectoryObject>(ParameterId.DirectoryObject); }
			set { Record.Set(ParameterId.DirectoryObject, value); }
		}

		[ValidateNotNullOrEmpty]
		[Parameter(Mandatory = true, Position = 0)]
		public string From
		{
			// From takes position 0, so Set-MELLEZOProxyAddress old new binds From to old and To
			// to new.
			get { return GetParamValue<string>(ParameterId.FromPattern); }
			set { Parameters.Set(ParameterId.FromPattern, value); }
		}

		[ValidateNotNullOrEmpty]
		[Parameter(Position = 1)]
		public string To
		{
			// To is optional; when it is left out, nothing is stored under ToPattern.
			get { return GetParamValue<string>(ParameterId.ToPattern); }
			set { Parameters.Set(ParameterId.ToPattern, value); }
		}

		[Parameter]
		public SwitchParameter MakePrimary
		{
			// This switch uses the PrimaryAddress id, like the add cmdlet's Primary switch.
			set { Parameters.Set(ParameterId.PrimaryAddress, (bool)value); }
		}
		#endregion

		IUnityContainer container;
	    IParameterCollection state;

		private IUnityContainer GetContainer()
		{
			return container ?? (container = RootConfiguration.GetProxyAddressesConfig<ReplaceProxyAddressService>(CommandRuntime, SessionState, MyInvocation));
		}

        protected override void BeginProcessing()
        {
            state = GetContainer().Resolve<ICommandService>().PreProcess(Parameters);
        }

        protected override void ProcessRecord()
        {
            state = GetContainer().Resolve<ICommandService>().ProcessRecord(Parameters, Record, state);
        }

        protected override void EndProcessing()
        {
            GetContainer().Resolve<ICommandService>().PostProcess(Parameters, state);
        }
	}
}
