/*
 * Exports the input CRLs of a record as raw bytes or as PEM-style Base64 text. Each result is
 * written to the pipeline and, when a file is configured, also to that file through the interop
 * service. The state is returned unchanged.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.PKI
{
    using System.Text;
    using Parameters;
    using Powershell;

    internal class ExportCRLCommand : StatelessCommand
    {
        private readonly ICertificateInteropService interop;
        private readonly ICertificateConfigurationService configService;
        private readonly IHostServices host;

        public ExportCRLCommand(ICertificateInteropService interop, ICertificateConfigurationService configService, IHostServices host)
        {
            this.interop = interop;
            this.host = host;
            this.configService = configService;
        }

        public override IParameterCollection ProcessRecord(IParameterCollection parameters,
            IParameterCollection record, IParameterCollection state)
        {
            IParameterCollection ctx = parameters.Merge(record);

            var crlList = configService.GetInputCRL(ctx);
            IExportImportConfig config = configService.GetExportImportConfig(ctx);

            foreach (var crl in crlList)
            {
                // Byte encoding sends the CRL's raw bytes unchanged; every other encoding value
                // takes the text branch.
                if (config.Encoding == CertificateEncoding.Byte)
                {
                    host.WriteObject(crl.RawData);
                    if (config.File != null)
                    {
                        interop.WriteToFile(config.File, crl.RawData);
                    }
                }
                else
                {
                    var encoded = EncodeBase64CRL(crl.RawData);
                    host.WriteObject(encoded);
                    if (config.File != null)
                    {
                        interop.WriteToFile(config.File, encoded);
                    }

                }
            }

            return state;
        }

        /// <summary>
        /// Wraps the Base64 of the CRL in BEGIN and END X509 CRL lines. ToBase64String without
        /// options emits one unbroken line; for example, 3 bytes give a 4-character body line. Each
        /// of the three lines ends with Environment.NewLine.
        /// </summary>
        private static string EncodeBase64CRL(byte[] rawData)
        {
            var base64crl = System.Convert.ToBase64String(rawData);
            return new StringBuilder()
                    .AppendLine("-----BEGIN X509 CRL-----")
                    .AppendLine(base64crl)
                    .AppendLine("-----END X509 CRL-----")
                    .ToString();           
        }
    }
}
