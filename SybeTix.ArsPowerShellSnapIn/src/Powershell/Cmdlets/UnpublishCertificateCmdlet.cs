/*
 * Removes certificates from CA containers in the directory through an ICommandService. The
 * container is built lazily with the cmdlet's directory connection. Certificates travel per
 * record, while the target containers, forest and switches sit in Parameters, which all three
 * stages receive. The service is resolved anew for each stage, and its state is threaded from
 * PreProcess to PostProcess.
 */
using System.Management.Automation;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.PKI;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.PKI.Commands;
using Microsoft.Practices.Unity;
using SybeTix.ArsPowerShellSnapIn.Configuration;
using SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets;

namespace SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets
{
    [Cmdlet(VerbsData.Unpublish, "MELLEZOCertificate", SupportsShouldProcess = true)]
    public class UnpublishCertificateCmdlet : ConnectionAwareCmdlet
    {
        IUnityContainer container;
        private IParameterCollection state;

        /// <summary>
        /// A certificate to be unpublished
        /// </summary>
        [Parameter(Mandatory = true, Position = 1, ValueFromPipeline = true)]
        [ValidateNotNullOrEmpty]
        public X509CertificateUI[] Certificate
        {
            // Unlike Show-MELLEZOCertificate, an unbound value reads as null here; the parameter is
            // mandatory, so binding normally supplies it.
            get { return GetRecordValue<X509CertificateUI[]>(ParameterId.Certificate, null); }
            set { Record.Set(ParameterId.Certificate, value); }
        }


        /// <summary>
        /// Container to unpublish from
        /// </summary>
        [Parameter(ValueFromPipeline = true, ValueFromPipelineByPropertyName = true, Mandatory = true,
            Position = 0)]
        [ValidateNotNullOrEmpty]
        public CAContainerType[] Container
        {
            // Although Container can come from the pipeline, it is stored in Parameters rather
            // than Record; it reads as null if it is unbound.
            get { return GetParamValue<CAContainerType[]>(ParameterId.CAContainer, null); }
            set { Parameters.Set(ParameterId.CAContainer, value); }
        }

        /// <summary>
        /// Forest to unpublish from
        /// </summary>
        [Parameter(ValueFromPipelineByPropertyName = true)]
        [ValidateNotNullOrEmpty]
        public string Forest
        {
            get { return GetParamValue<string>(ParameterId.Forest, null); }
            // A null forest stays unset, which leaves the choice of forest to the service.
            set { Parameters.Set(ParameterId.Forest, value); }
        }

        [Parameter]
        public SwitchParameter Force
        {
            get { return GetParamValue<bool>(ParameterId.Force, false); }
            // The switch is cast to bool before it is stored, matching the bool read in the
            // getter.
            set { Parameters.Set(ParameterId.Force, (bool)value); }
        }

        /// <summary>
        /// Treat the certificate as a cross-certificate
        /// </summary>
        [Parameter]
        public SwitchParameter CrossCertificate
        {
            get { return GetParamValue<SwitchParameter>(ParameterId.CrossCertificate, new SwitchParameter(false)); }
            // The cross-certificate flag is stored as a bool and read back through a
            // SwitchParameter default of false.
            set { Parameters.Set(ParameterId.CrossCertificate, (bool)value); }
        }

        private IUnityContainer GetContainer()
        {
            // The configuration is built around PublishCertificateCommand, with this cmdlet and
            // the directory from GetDirectory passed in.
            return container ?? (container = RootConfiguration.GetCertificateAndDirectoryConfig<PublishCertificateCommand>(
                GetDirectory(), CommandRuntime, this, SessionState, MyInvocation));
        }


        #region Overrides of PSCmdlet

        /// <summary>
        /// Always executed
        /// </summary>
        protected override void BeginProcessing()
        {
            // Runs before any certificate is bound, so only Parameters such as Container, Forest
            // and the switches are available here.
            state = GetContainer().Resolve<ICommandService>()
                .PreProcess(Parameters);
        }

        /// <summary>
        /// Called for each object in the pipeline
        /// </summary>
        protected override void ProcessRecord()
        {
            state = GetContainer().Resolve<ICommandService>()
                .ProcessRecord(Parameters, Record, state);
        }

        /// <summary>
        /// Always executed
        /// </summary>
        protected override void EndProcessing()
        {
            // The final state goes to PostProcess, and its result is discarded.
            GetContainer().Resolve<ICommandService>()
                .PostProcess(Parameters, state);
        }
        #endregion
    }
}
