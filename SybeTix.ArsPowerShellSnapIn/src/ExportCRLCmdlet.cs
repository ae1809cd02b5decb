/*
 * Exports certificate revocation lists received from the pipeline, with an optional encoding and
 * target file, by handing the bound values to a command service. The service comes from a
 * container built once per cmdlet instance. CRL and File are kept in the per-record collection and
 * Encoding in Parameters. The state from PreProcess is threaded through every ProcessRecord call
 * and ends in PostProcess.
 */
using Microsoft.Practices.Unity;
using SybeTix.ArsPowerShellSnapIn.Configuration;
using SybeTix.ArsPowerShellSnapIn.Data;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.PKI;
using System;
using System.Linq;
using System.Management.Automation;
namespace SybeTix.ArsPowerShellSnapIn
{
    [Cmdlet(VerbsData.Export, "MELLEZOCertificateRevocationList")]
    public class ExportCRLCmdlet : Powershell.Cmdlets.ParameterizedCmdlet
    {
        
        private IUnityContainer container;
        private IParameterCollection state;

        #region Task

        [Parameter(Mandatory = true, Position = 0, ValueFromPipeline = true)]
        [ValidateNotNullOrEmpty]
        public CertificateRevocationListUI[] CRL
        {
            get { return GetRecordValue<CertificateRevocationListUI[]>(BusinessLogic.ParameterId.CertificateRevocationList, new CertificateRevocationListUI[] { }); }
            set { Record.Set(BusinessLogic.ParameterId.CertificateRevocationList, value); }
        }

        [Parameter]
        public CertificateEncoding Encoding
        {
            // When Encoding is not supplied, the getter falls back to CertificateEncoding.Byte.
            get { return GetParamValue<CertificateEncoding>(BusinessLogic.ParameterId.Encoding, CertificateEncoding.Byte); }
            set { Parameters.Set(BusinessLogic.ParameterId.Encoding, value); }
        }

        [Parameter]
        [ValidateNotNullOrEmpty]
        public string File
        {
            // Read from the per-record collection; it is null when no file was given.
            get { return GetRecordValue<string>(BusinessLogic.ParameterId.File, null); }
            set
            {
                try
                {
                    ProviderInfo provider;
                    // A PowerShell path, for example a drive-qualified or wildcard one, can
                    // resolve to several provider paths; only the first is kept.
                    var filePath = SessionState.Path.GetResolvedProviderPathFromPSPath(value, out provider).FirstOrDefault();
                    Record.Set(BusinessLogic.ParameterId.File, filePath);
                }
                catch (ItemNotFoundException)
                {
                    // Lets a path that does not exist yet through, as its unresolved provider
                    // path, so a new file can be created.
                    Record.Set(BusinessLogic.ParameterId.File, SessionState.Path.GetUnresolvedProviderPathFromPSPath(value));
                }
            }
        }
        #endregion
        
        #region Container

        private IUnityContainer GetContainer()
        {
            // The container is created on first use and cached in the field, so all three
            // lifecycle methods resolve the service from the same container.
            return container ?? (container = RootConfiguration.GetCertificateConfig<ExportCRLCommand>(CommandRuntime, SessionState, MyInvocation));
        }
        #endregion

        #region Cmdlet events

        protected override void BeginProcessing()
        {
             state = GetContainer().Resolve<Powershell.ICommandService>().PreProcess(Parameters);
        }

        protected override void ProcessRecord()
        {
            // Each pipeline record receives the state returned by the previous call, starting with
            // the one produced in BeginProcessing.
            state = GetContainer().Resolve<Powershell.ICommandService>().ProcessRecord(Parameters, Record, state);
        }

        protected override void EndProcessing()
        {
            GetContainer().Resolve<Powershell.ICommandService>().PostProcess(Parameters, state);
        }
        #endregion
    }
}
