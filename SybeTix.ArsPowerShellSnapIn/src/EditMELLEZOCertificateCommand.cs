/*
 * Exposes a pipeline cmdlet that takes certificate objects and forwards each record to a command
 * service resolved from a Unity container that is built on first use. BeginProcessing gets a state
 * collection from PreProcess, and each ProcessRecord call passes that state in and replaces it
 * with the returned one. EndProcessing then hands the final state to PostProcess, so the three
 * calls must run in that order.
 */
using Microsoft.Practices.Unity;
using SybeTix.ArsPowerShellSnapIn.Configuration;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.PKI;
using System.Management.Automation;
namespace SybeTix.ArsPowerShellSnapIn
{
    [Cmdlet(VerbsData.Edit, "MELLEZOCertificate")]
    public class EditMELLEZOCertificateCommand : Powershell.Cmdlets.ParameterizedCmdlet
    {
        
        private IUnityContainer container;
        private IParameterCollection state;

        #region Task

        [Parameter(Mandatory = true, Position = 0, ValueFromPipeline = true)]
        [ValidateNotNullOrEmpty]
        public X509CertificateUI[] Certificate
        {
            // Certificate lives in the per-record collection rather than in Parameters; reading it
            // before any value is bound yields an empty array, not null.
            get { return GetRecordValue<X509CertificateUI[]>(BusinessLogic.ParameterId.Certificate, new X509CertificateUI[] { }); }
            set { Record.Set(BusinessLogic.ParameterId.Certificate, value); }
        }
        #endregion
        
        #region Container

        private IUnityContainer GetContainer()
        {
            return container ?? (container = RootConfiguration.GetCertificateConfig<EditCertificateCommand>(CommandRuntime, SessionState, MyInvocation));
        }
        #endregion

        #region Cmdlet events

        protected override void BeginProcessing()
        {
             state = GetContainer().Resolve<Powershell.ICommandService>().PreProcess(Parameters);
        }

        protected override void ProcessRecord()
        {
            state = GetContainer().Resolve<Powershell.ICommandService>().ProcessRecord(Parameters, Record, state);
        }

        protected override void EndProcessing()
        {
            GetContainer().Resolve<Powershell.ICommandService>().PostProcess(Parameters, state);
        }
        #endregion
    }
}
