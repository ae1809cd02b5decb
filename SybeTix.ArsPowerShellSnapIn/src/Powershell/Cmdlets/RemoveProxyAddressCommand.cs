/*
 * Cmdlet that removes proxy addresses matching a pattern from each piped target, either a
 * directory object (the Object set) or a set of pending address changes (the Changes set). Unlike
 * the target, Pattern cannot come from the pipeline and is stored once in Parameters, so one
 * pattern applies to every record. An ICommandService from a lazily built Unity container does the
 * work, with its state flowing from PreProcess through each ProcessRecord into PostProcess.
 */
using System;
using System.Collections.Generic;
using System.Management.Automation;
using Microsoft.Practices.Unity;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.Configuration;
using SybeTix.ArsPowerShellSnapIn.UI;

namespace SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets
{
	[Cmdlet(VerbsCommon.Remove, "MELLEZOProxyAddress", SupportsShouldProcess = true)]
	public class RemoveProxyAddressCommand : ParameterizedCmdlet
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
		public string Pattern
		{
			// Pattern is stored under the ProxyAddress id, the same id the add cmdlet uses for its
			// address, but here in Parameters instead of Record.
			get { return GetParamValue<string>(ParameterId.ProxyAddress); }
			set { Parameters.Set(ParameterId.ProxyAddress, value); }
		}

		#endregion

		IUnityContainer container;
	    IParameterCollection state;

		private IUnityContainer GetContainer()
		{
			return container ?? (container = RootConfiguration.GetProxyAddressesConfig<RemoveProxyAddressService>(CommandRuntime, SessionState, MyInvocation));
		}

        protected override void BeginProcessing()
        {
            state = GetContainer().Resolve<ICommandService>().PreProcess(Parameters);
        }

        protected override void ProcessRecord()
        {
            // Reassigning state keeps the chain intact; without the assignment, PostProcess would
            // still receive the state from PreProcess.
            state = GetContainer().Resolve<ICommandService>().ProcessRecord(Parameters, Record, state);
        }

        protected override void EndProcessing()
        {
            GetContainer().Resolve<ICommandService>().PostProcess(Parameters, state);
        }
	}
}
