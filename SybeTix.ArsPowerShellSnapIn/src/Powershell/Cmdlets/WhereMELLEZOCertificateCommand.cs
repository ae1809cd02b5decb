/*
 * Filters certificates coming from one of three kinds of pipeline input: a directory object, a
 * single certificate, or a local store. Each input goes into Record under its own id, and the
 * filter options go into Parameters. An ICommandService from a lazily built container processes
 * them in PreProcess, ProcessRecord and PostProcess order.
 */
using System.Management.Automation;
using Microsoft.Practices.Unity;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.PKI;
using SybeTix.ArsPowerShellSnapIn.Configuration;
using SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets;
using SybeTix.ArsPowerShellSnapIn.UI;

namespace SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets
{
    /// <summary>
    /// The verb is the literal string "Where", and since ShouldProcess is not declared, -WhatIf and
    /// -Confirm are not offered.
    /// </summary>
    [Cmdlet("Where", "MELLEZOCertificate")]
    public class WhereMELLEZOCertificateCommand : CertificateFilterBase
    {
        IUnityContainer container;
        private IParameterCollection state;


        private IUnityContainer GetContainer()
        {
            return container ?? (container = RootConfiguration.GetCertificateConfig<WhereCertificateCommand>(
                CommandRuntime, SessionState, MyInvocation));
        }

        /// <summary>
        /// The three sets "Directory", "Certificate" and "Local" each bind one mandatory input at
        /// position 0, so exactly one of them is chosen for each call.
        /// </summary>
        [Parameter(Mandatory = true, Position = 0, ValueFromPipeline = true, ParameterSetName = "Directory")]
        [ValidateNotNullOrEmpty]
        public IGenericDirectoryObject DirObj
        {
            get { return GetRecordValue<IGenericDirectoryObject>(ParameterId.DirectoryObject, null); }
            set { Record.Set(ParameterId.DirectoryObject, value); }
        }

        [Parameter(Mandatory = true, Position = 0, ValueFromPipeline = true, ParameterSetName = "Certificate")]
        [ValidateNotNullOrEmpty]
        public X509CertificateUI Certificate
        {
            // A certificate given directly is stored under SourceCertificate, not under
            // Certificate.
            get { return GetRecordValue<X509CertificateUI>(ParameterId.SourceCertificate, null); }
            set { Record.Set(ParameterId.SourceCertificate, value); }
        }

        [Parameter(Mandatory = true, Position = 0, ValueFromPipeline = true, ParameterSetName = "Local")]
        [ValidateNotNullOrEmpty]
        public X509CertificateStoreUI Store
        {
            get { return GetRecordValue<X509CertificateStoreUI>(ParameterId.Store, null); }
            set { Record.Set(ParameterId.Store, value); }
        }

        [Parameter]
        public SwitchParameter HasPrivateKey
        {
            // When the switch is not given, this reads as a false SwitchParameter.
            get { return GetParamValue<SwitchParameter>(ParameterId.HasPrivateKeyFilter, new SwitchParameter(false)); }
            // Uses the same flag that Remove-MELLEZOPrivateKey forces on, so both commands filter on
            // private keys in the same way.
            set { Parameters.Set(ParameterId.HasPrivateKeyFilter, (bool)value); }
        }

        protected override void BeginProcessing()
        {
            state = GetContainer().Resolve<ICommandService>().PreProcess(Parameters);
        }

        protected override void ProcessRecord()
        {
            // Only the Record entry of the chosen parameter set is filled, so the service must
            // tell from Record which kind of input arrived.
            state = GetContainer().Resolve<ICommandService>().ProcessRecord(Parameters, Record, state);
        }

        protected override void EndProcessing()
        {
            GetContainer().Resolve<ICommandService>().PostProcess(Parameters, state);
        }
    }
}
