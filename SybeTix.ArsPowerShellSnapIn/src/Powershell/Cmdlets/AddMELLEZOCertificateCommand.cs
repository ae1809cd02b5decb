/*
 * Cmdlet that adds one or more certificates either to a directory object (the Directory parameter
 * set) or to a local certificate store (the Local set). Values that can arrive from the pipeline
 * go into Record, while the once-per-invocation Control table goes into Parameters. An
 * ICommandService from a lazily built Unity container does the work. PreProcess creates the state
 * in BeginProcessing, each ProcessRecord returns the state handed to the next record, and
 * PostProcess receives the final state.
 */
using System.Management.Automation;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.PKI;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using Microsoft.Practices.Unity;
using SybeTix.ArsPowerShellSnapIn.Configuration;
using SybeTix.ArsPowerShellSnapIn.UI;

namespace SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets
{

    [Cmdlet(VerbsCommon.Add, "MELLEZOCertificate", SupportsShouldProcess = true)]
    public class AddMELLEZOCertificateCommand : ParameterizedCmdlet
    {
        #region Cmdlet parameters

        [ValidateNotNullOrEmpty,
        Parameter(Mandatory = true, Position = 1, ValueFromPipeline = true)]
        public X509CertificateUI[] Certificate
        {
            // When no certificate is bound for the current record, the getter yields an empty
            // array rather than null.
            get { return GetRecordValue(ParameterId.Certificate, new X509CertificateUI[0]); }
            set { Record.Set(ParameterId.Certificate, value); }
        }

        [Parameter(ParameterSetName = "Directory"), ValidateNotNullOrEmpty, Alias("ctrl")]
        public System.Collections.Hashtable Control
        {
            get { return GetParamValue(ParameterId.Control, new System.Collections.Hashtable()); }
            set { Parameters.Set(ParameterId.Control, value); }
        }

        [ValidateNotNullOrEmpty,
        Parameter(ParameterSetName = "Directory", Mandatory = true,
            Position = 0, ValueFromPipeline = true)]
        public IGenericDirectoryObject DirObj
        {
            // Both targets take position 0, so the target can come first and the certificates
            // second, as in Add-MELLEZOCertificate $target $cert.
            get { return GetRecordValue<IGenericDirectoryObject>(ParameterId.DirectoryObject); }
            set { Record.Set(ParameterId.DirectoryObject, value); }
        }
        
        [ValidateNotNullOrEmpty,
        Parameter(ParameterSetName = "Local", Mandatory = true,
            Position = 0, ValueFromPipeline = true)]
        public X509CertificateStoreUI Store
        {
            get { return GetRecordValue<X509CertificateStoreUI>(ParameterId.Store); }
            set { Record.Set(ParameterId.Store, value); }
        }

        #endregion

        IUnityContainer container;
        IParameterCollection state;
        private IUnityContainer GetContainer()
        {
            // The container is built on first use and then reused by all three processing phases,
            // so one configuration serves the whole pipeline.
            return container ?? (container = RootConfiguration.GetCertificateConfig<AddCertificateCommand>(CommandRuntime, SessionState, MyInvocation));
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
