/*
 * Cmdlet that clears the proxy addresses of each piped target, either a directory object (the
 * Object set) or a set of pending address changes (the Changes set). It takes no other options,
 * and the target is kept in Record for each item. An ICommandService from a lazily built Unity
 * container does the work, threading a state object from PreProcess through each ProcessRecord to
 * PostProcess.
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
	[Cmdlet(VerbsCommon.Clear, "MELLEZOProxyAddress", SupportsShouldProcess = true)]
	public class ClearProxyAddressCommand : ParameterizedCmdlet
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
		#endregion

		IUnityContainer container;
	    IParameterCollection state;

		private IUnityContainer GetContainer()
		{
			// The service type given here is the only thing that sets this container apart from
			// those of the other proxy-address cmdlets, which make the same call.
			return container ?? (container = RootConfiguration.GetProxyAddressesConfig<ClearProxyAddressService>(CommandRuntime, SessionState, MyInvocation));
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
