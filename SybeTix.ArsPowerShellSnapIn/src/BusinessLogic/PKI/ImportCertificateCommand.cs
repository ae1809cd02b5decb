/*
 * Imports certificates from raw data, using the password and import flags in the merged
 * parameters, and writes each imported certificate to the pipeline. A cryptographic failure is
 * reported as a host error instead of being thrown.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.PKI
{
    using System.Linq;
    using Parameters;
    using Powershell;

    internal class ImportCertificateCommand : StatelessCommand
    {
        private readonly ICertificateInteropService interop;
        private readonly ICertificateConfigurationService configService;
        private readonly IHostServices host;

        public ImportCertificateCommand(ICertificateInteropService interop, ICertificateConfigurationService configService, IHostServices host)
        {
            this.interop = interop;
            this.configService = configService;
            this.host = host;
        }

        public override IParameterCollection ProcessRecord(IParameterCollection parameters,
            IParameterCollection record, IParameterCollection state)
        {
            try
            {
                IParameterCollection ctx = parameters.Merge(record);

                IExportImportConfig config = configService.GetExportImportConfig(ctx);
                byte[] certBinary = configService.GetRawCertificateData(ctx);

                // Each imported data item is wrapped in a CertificateImpl and then in a display
                // object. The anonymous pair keeps the data alongside, but only the certificate is
                // used.
                var result = interop.ImportCertificate(certBinary, config.Password, config.ImportFlags)
                    .Select(data => new { data, cert = new CertificateImpl(data) })
                    .Select(a => new X509CertificateUI(a.cert));

                foreach (var cert in result)
                {
                    host.WriteObject(cert);
                }
            }
            catch (System.Security.Cryptography.CryptographicException ce)
            {
                // Only CryptographicException is caught. Certificates written before the failure
                // stay in the output, and the state is still returned so later records run.
                host.WriteError(ce, ce.Message, null);
            }

            return state;
        }
    }
}
