/*
 * Shows certificates by handing all work to a command service resolved from a lazily built
 * container. BeginProcessing gets the first state from PreProcess, ProcessRecord passes each piped
 * certificate through Record and stores the returned state, and EndProcessing gives that state to
 * PostProcess.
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
    /// <summary>
    /// Displays certificates. There is no SupportsShouldProcess, since nothing is changed.
    /// </summary>
    [Cmdlet(VerbsCommon.Show, "MELLEZOCertificate")]
    public class ShowMELLEZOCertificateCommand : ParameterizedCmdlet
    {
        IUnityContainer container;
        /// <summary>
        /// Null until BeginProcessing assigns the result of PreProcess.
        /// </summary>
        private IParameterCollection state;


        private IUnityContainer GetContainer()
        {
            // The container is built on first use and reused, so all three stages resolve the
            // service from one configuration.
            return container ?? (container = RootConfiguration.GetCertificateConfig<ShowCertificateCommand>(
                CommandRuntime, SessionState, MyInvocation));
        }

        [Parameter(Position = 0, ValueFromPipeline = true)]
        [ValidateNotNullOrEmpty]
        public X509CertificateUI[] Certificate
        {
            // An unbound Certificate reads as an empty array, not null.
            get { return GetRecordValue(ParameterId.Certificate, new X509CertificateUI[0]); }
            // Written to Record, not Parameters, so each pipeline object can carry its own
            // certificates.
            set { Record.Set(ParameterId.Certificate, value); }
        }

        protected override void BeginProcessing()
        {
            state = GetContainer().Resolve<ICommandService>().PreProcess(Parameters);
        }

        protected override void ProcessRecord()
        {
            // Each pipeline certificate is passed through Record, and state carries over between
            // calls.
            state = GetContainer().Resolve<ICommandService>().ProcessRecord(Parameters, Record, state);
        }

        protected override void EndProcessing()
        {
            // Only the state from the last ProcessRecord call reaches PostProcess.
            GetContainer().Resolve<ICommandService>().PostProcess(Parameters, state);
        }
    }
}
