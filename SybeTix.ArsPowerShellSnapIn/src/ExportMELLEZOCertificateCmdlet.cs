/*
 * Exports certificates received from the pipeline to a file and lets the caller choose the export
 * format, mode, encoding and a password. Only Certificate is stored per record; Format, Password,
 * Mode, Encoding and File go into Parameters, which are the values PreProcess sees in
 * BeginProcessing. A lazily created Unity container supplies the command service. The state that
 * service returns flows from PreProcess through each ProcessRecord to PostProcess.
 */
using Microsoft.Practices.Unity;
using SybeTix.ArsPowerShellSnapIn.Configuration;
using System.Security;
using SybeTix.ArsPowerShellSnapIn.Data;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.PKI;
using System;
using System.Linq;
using System.Management.Automation;
namespace SybeTix.ArsPowerShellSnapIn
{
    [Cmdlet(VerbsData.Export, "MELLEZOCertificate")]
    public class ExportMELLEZOCertificateCmdlet : Powershell.Cmdlets.ParameterizedCmdlet
    {
        
        private IUnityContainer container;
        private IParameterCollection state;

        #region Task

        [Parameter(Mandatory = true, Position = 0, ValueFromPipeline = true)]
        [ValidateNotNullOrEmpty]
        public X509CertificateUI[] Certificate
        {
            get { return GetRecordValue<X509CertificateUI[]>(BusinessLogic.ParameterId.Certificate, new X509CertificateUI[] { }); }
            set { Record.Set(BusinessLogic.ParameterId.Certificate, value); }
        }

        [Parameter]
        public ExportFormat Format
        {
            // Unset values fall back to defaults: ExportFormat.Cert here, and ExportMode.Single
            // and CertificateEncoding.Byte below.
            get { return GetParamValue<ExportFormat>(BusinessLogic.ParameterId.CertificateExportFormat, ExportFormat.Cert); }
            set { Parameters.Set(BusinessLogic.ParameterId.CertificateExportFormat, value); }
        }
        
        [Parameter]
        [ValidateNotNullOrEmpty]
        public SecureString Password
        {
            // Without a supplied password, the getter returns a new, empty SecureString rather
            // than null, and each read creates a fresh instance.
            get { return GetParamValue<SecureString>(BusinessLogic.ParameterId.CertificatePassword, new SecureString()); }
            set { Parameters.Set(BusinessLogic.ParameterId.CertificatePassword, value); }
        }

        [Parameter]
        public ExportMode Mode
        {
            get { return GetParamValue<ExportMode>(BusinessLogic.ParameterId.CertificateExportMode, ExportMode.Single); }
            set { Parameters.Set(BusinessLogic.ParameterId.CertificateExportMode, value); }
        }

        [Parameter]
        public CertificateEncoding Encoding
        {
            get { return GetParamValue<CertificateEncoding>(BusinessLogic.ParameterId.Encoding, CertificateEncoding.Byte); }
            set { Parameters.Set(BusinessLogic.ParameterId.Encoding, value); }
        }

        [Parameter]
        [ValidateNotNullOrEmpty]
        public string File
        {
            // Unlike the certificate, the file path is a cmdlet-wide parameter, so one path is
            // shared by all records of an invocation; it is null if omitted.
            get { return GetParamValue<string>(BusinessLogic.ParameterId.File, null); }
            set
            {
                try
                {
                    ProviderInfo provider;
                    // Resolving turns a PowerShell path into a provider-specific path; if the path
                    // matches several items, only the first is kept.
                    var filePath = SessionState.Path.GetResolvedProviderPathFromPSPath(value, out provider).FirstOrDefault();
                    Parameters.Set(BusinessLogic.ParameterId.File, filePath);
                }
                catch (ItemNotFoundException)
                {
                    // A file that does not exist yet cannot be resolved, so its unresolved provider
                    // path is stored and export to a new file still works.
                    Parameters.Set(BusinessLogic.ParameterId.File, SessionState.Path.GetUnresolvedProviderPathFromPSPath(value));
                }
            }
        }
        #endregion
        
        #region Container

        private IUnityContainer GetContainer()
        {
            // The container is built once on first use and then reused by BeginProcessing,
            // ProcessRecord and EndProcessing.
            return container ?? (container = RootConfiguration.GetCertificateConfig<ExportCertificateCommand>(CommandRuntime, SessionState, MyInvocation));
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
            // PostProcess receives the state left by the last ProcessRecord, or the state from
            // PreProcess when no record arrived.
            GetContainer().Resolve<Powershell.ICommandService>().PostProcess(Parameters, state);
        }
        #endregion
    }
}
