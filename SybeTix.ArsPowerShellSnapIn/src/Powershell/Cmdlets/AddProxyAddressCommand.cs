/*
 * Cmdlet that adds a proxy address to a directory object, or to a set of pending address changes
 * piped from an earlier command. The target arrives through the pipeline in one of two parameter
 * sets, Changes or Object, while Address belongs to both sets and can be bound by property name.
 * Type, CustomType and Primary are stored once in Parameters, and the target and address go into
 * Record for each item. An ICommandService from a lazily built Unity container does the work, with
 * state carried from PreProcess through each ProcessRecord into PostProcess.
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
	[Cmdlet(VerbsCommon.Add, "MELLEZOProxyAddress", SupportsShouldProcess = true)]
	public class AddProxyAddressCommand : ParameterizedCmdlet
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
		[Parameter(Mandatory = true, ValueFromPipelineByPropertyName = true, Position = 0)]
		public string Address
		{
			get { return GetRecordValue<string>(ParameterId.ProxyAddress); }
			set { Record.Set(ParameterId.ProxyAddress, value); }
		}

		[Parameter]
		public ProxyAddressType Type
		{
			// When Type is not given, the getter answers SMTP, the type of an address typed without a prefix.
			get { return GetParamValue(ParameterId.ProxyAddressType, ProxyAddressType.SMTP); }
			set { Parameters.Set(ParameterId.ProxyAddressType, value); }
		}

		[Parameter]
		[ValidateNotNullOrEmpty]
		public string CustomType
		{
			// This defaults to an empty string when CustomType is not given; the validation
			// attribute only rejects an explicit null or empty argument.
			get { return GetParamValue(ParameterId.ProxyAddressCustomType, string.Empty); }
			set { Parameters.Set(ParameterId.ProxyAddressCustomType, value); }
		}

		[Parameter]
		public SwitchParameter Primary
		{
			// This switch is set-only and is stored as a plain bool under PrimaryAddress; nothing
			// is stored when the switch is left out.
			set { Parameters.Set(ParameterId.PrimaryAddress, (bool)value); }
		}
		#endregion

		IUnityContainer container;
	    IParameterCollection state;

		private IUnityContainer GetContainer()
		{
			return container ?? (container = RootConfiguration.GetProxyAddressesConfig<AddProxyAddressService>(CommandRuntime, SessionState, MyInvocation));
		}

        protected override void BeginProcessing()
        {
            state = GetContainer().Resolve<ICommandService>().PreProcess(Parameters);
        }

        protected override void ProcessRecord()
        {
            // The returned state replaces the field, so the next piped record sees what this one
            // produced.
            state = GetContainer().Resolve<ICommandService>().ProcessRecord(Parameters, Record, state);
        }

        protected override void EndProcessing()
        {
            GetContainer().Resolve<ICommandService>().PostProcess(Parameters, state);
        }

    }
}
