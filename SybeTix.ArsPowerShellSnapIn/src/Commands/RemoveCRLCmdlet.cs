/*
 * Two removal cmdlets that hand all their work to an ICommandService taken from a dependency
 * container. Each cmdlet builds its container on first use, calls PreProcess once, then
 * ProcessRecord for every pipeline object, then PostProcess once. The state returned by each call
 * is passed into the next one. Remove-MELLEZOPrivateKey uses the same pattern, but first forces
 * two flags on in Parameters.
 */
using System.Management.Automation;
using Microsoft.Practices.Unity;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.PKI;
using SybeTix.ArsPowerShellSnapIn.Configuration;
using SybeTix.ArsPowerShellSnapIn.Powershell;
using SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets;

namespace SybeTix.ArsPowerShellSnapIn.Commands
{
    [Cmdlet(VerbsCommon.Remove, "MELLEZOCertificateRevocationList", SupportsShouldProcess = true)]
    public class RemoveCRLCmdlet : ParameterizedCmdlet
    {
        /// <summary>
        /// Built on the first GetContainer call and reused afterwards, so all three pipeline stages
        /// resolve the service from one container.
        /// </summary>
        IUnityContainer container;
        /// <summary>
        /// Holds what PreProcess returned, then what each ProcessRecord returned; PostProcess
        /// receives the last of these values.
        /// </summary>
        private IParameterCollection state;


        private IUnityContainer GetContainer()
        {
            // The null-coalescing assignment means the configuration is built only once for each
            // cmdlet instance.
            return container ?? (container = RootConfiguration.GetCertificateConfig<RemoveCRLCommand>(
                CommandRuntime, SessionState, MyInvocation));
        }

        [Parameter(ValueFromPipeline = true, Position = 1)]
        [ValidateNotNullOrEmpty]
        public CertificateRevocationListUI[] CRL
        {
            get
            {
                // An unbound CRL reads as an empty array, never null.
                return GetParamValue(ParameterId.CertificateRevocationList, new CertificateRevocationListUI[0]);
            }
            // The CRL goes into Parameters, which every stage receives, while Store goes into
            // Record, which only ProcessRecord receives.
            set { Parameters.Set(ParameterId.CertificateRevocationList, value); }
        }

        /// <summary>
        /// A store that the CRL(s) have to be deleted from
        /// </summary>
        [Parameter(Mandatory = true, Position = 0, ValueFromPipeline=true)]
        [ValidateNotNullOrEmpty]
        public X509CertificateStoreUI Store
        {
            get { return GetRecordValue<X509CertificateStoreUI>(ParameterId.Store, null); }
            set { Record.Set(ParameterId.Store, value); }
        }

        protected override void BeginProcessing()
        {
            // PreProcess gets only Parameters, so Record values such as Store are not available to
            // it.
            state = GetContainer().Resolve<ICommandService>()
                .PreProcess(Parameters);
        }

        protected override void ProcessRecord()
        {
            // The state is replaced with the returned value on each record, so every record sees
            // the result of the one before it.
            state = GetContainer().Resolve<ICommandService>()
                .ProcessRecord(Parameters, Record, state);
        }

        protected override void EndProcessing()
        {
            // PostProcess's return value is not kept.
            GetContainer().Resolve<ICommandService>()
                .PostProcess(Parameters, state);
        }
    }

    [Cmdlet(VerbsCommon.Remove, "MELLEZOPrivateKey", SupportsShouldProcess = true)]
    public class RemovePrivateKeyCmdlet : CertificateFilterBase
    {
        IUnityContainer container;
        private IParameterCollection state;
        


        private IUnityContainer GetContainer()
        {
            // The container is configured with RemoveCertificateCommand, and the service resolved
            // from it handles the private-key removal.
            return container ?? (container = RootConfiguration.GetCertificateConfig<RemoveCertificateCommand>(
                CommandRuntime, SessionState, MyInvocation));
        }

        [Parameter(Mandatory = true, Position = 0, ValueFromPipeline = true)]
        [ValidateNotNullOrEmpty]
        public X509CertificateStoreUI Store
        {
            get { return GetRecordValue<X509CertificateStoreUI>(ParameterId.Store, null); }
            set { Record.Set(ParameterId.Store, value); }
        }
        
        protected override void BeginProcessing()
        {
            // Both flags are set unconditionally before PreProcess, so the service sees them as
            // true from its first call, whatever the caller passed.
            Parameters.Set(ParameterId.HasPrivateKeyFilter, true);
            Parameters.Set(ParameterId.RemovePrivateKey, true);
            
            state = GetContainer().Resolve<ICommandService>()
                .PreProcess(Parameters);
        }

        protected override void ProcessRecord()
        {
            state = GetContainer().Resolve<ICommandService>()
                .ProcessRecord(Parameters, Record, state);
        }

        protected override void EndProcessing()
        {
            GetContainer().Resolve<ICommandService>()
                .PostProcess(Parameters, state);
        }
    }
}
