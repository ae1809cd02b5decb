/*
 * Decodes raw CRL bytes taken from the merged parameters into CRL information and writes the
 * result to the pipeline as a display object.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.PKI
{
    using Parameters;
    using Powershell;

    internal class ImportCRLCommand : StatelessCommand
    {
        private readonly ICertificateInteropService interop;
        private readonly ICertificateConfigurationService configService;        
        private readonly IHostServices host;

        public ImportCRLCommand(ICertificateInteropService interop,
            ICertificateConfigurationService configService, IHostServices host)
        {
            this.interop = interop;
            this.configService = configService;
            this.host = host;
        }

        public override IParameterCollection ProcessRecord(IParameterCollection parameters,
            IParameterCollection record, IParameterCollection state)
        {
            IParameterCollection ctx = parameters.Merge(record);

            var certBinary = configService.GetRawCertificateData(ctx);
            // The raw bytes come from the same GetRawCertificateData call that the certificate
            // import uses.
            var crlInfo = interop.DecodeCRL(certBinary);

            // A null result from DecodeCRL is skipped silently: no object and no error are written
            // for that record.
            if (crlInfo != null)
            {
                host.WriteObject(new CertificateRevocationListUI(crlInfo));
            }

            return state;
        }
    }
}
