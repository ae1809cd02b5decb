/*
 * Exports certificates in the configured format and encoding, either per record or as one combined
 * export at the end of the pipeline. In Collection mode, ProcessRecord only appends the record's
 * certificates to a list kept in the state collection, and PostProcess later exports that whole
 * list in one call. In every other mode each certificate, or its chain, is exported at once.
 * Results go to the pipeline and, when a file is set, to that file, as raw bytes or PEM-style
 * Base64 text.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.PKI
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using Parameters;
    using Powershell;

    /// <summary>
    /// Implements ICommandService directly instead of deriving from StatelessCommand because it
    /// carries state from PreProcess through ProcessRecord to PostProcess.
    /// </summary>
    internal class ExportCertificateCommand : ICommandService
    {
        private readonly ICertificateInteropService interop;
        private readonly ICertificateConfigurationService configService;
        private readonly IHostServices host;

        public ExportCertificateCommand(ICertificateInteropService interop,
            ICertificateConfigurationService configService, IHostServices host)
        {
            this.interop = interop;
            this.configService = configService;
            this.host = host;
        }

        public IParameterCollection PreProcess(IParameterCollection parameters)
        {
            // This empty state makes DecodeState start from an empty list on the first record.
            return new ParameterCollection();
        }

        public IParameterCollection ProcessRecord(IParameterCollection parameters,
            IParameterCollection record, IParameterCollection state)
        {
            IParameterCollection ctx = parameters.Merge(record);
            var certList = configService.GetInputCertificates(ctx);
            IExportImportConfig config = configService.GetExportImportConfig(ctx);

            if (config.Mode == ExportMode.Collection)
            {
                // The list taken from the state is extended in place and rewrapped, so every
                // record's state holds the same growing list; nothing is written until
                // PostProcess.
                var prevCerts = DecodeState(state);
                prevCerts.AddRange(certList);
                return EncodeState(prevCerts);
            }
            
            foreach (ICertificate cert in certList)
            {
                // Single exports only this certificate; any other non-collection mode
                // exports its whole chain.
                byte[] exported = (config.Mode == ExportMode.Single) ?
                    interop.ExportCertificate(cert.CertificateData, config.Format, config.Password) :
                    interop.ExportCertificates(interop.GetCertificateChain(cert.CertificateData), 
                        config.Format, config.Password);

                if (config.Encoding == CertificateEncoding.Byte)
                {
                    host.WriteObject(exported);
                    
                    if (config.File != null)
                    {                        
                        interop.WriteToFile(config.File, exported);
                    }
                }
                else
                {
                    string encoded = EncodeBase64Certificate(exported);
                    host.WriteObject(encoded);

                    if (config.File != null)
                    {                        
                        interop.WriteToFile(config.File, encoded);
                    }
                }

                // The warning depends only on the input certificate having a private key, the Pfx
                // format and a null password, whatever the encoding and whether a chain was
                // exported.
                if (cert.HasPrivateKey && config.Format == ExportFormat.Pfx && config.Password == null)
                {
                    host.WriteWarning(StringTable.W_EXPORT_PFX_NO_PASSWORD);
                }
            }

            // Outside Collection mode the incoming state is returned unchanged, so no
            // CertificateList is ever stored and PostProcess returns early.
            return state;
        }

        public void PostProcess(IParameterCollection parameters, IParameterCollection state)
        {
            var certList = DecodeState(state);
            if (!certList.Any())
            {
                return;
            }

            // The config comes from the pipeline-wide parameters only, because no record is
            // available here.
            IExportImportConfig config = configService.GetExportImportConfig(parameters);

            // All collected certificates go into one export; for example, three piped certificates
            // produce a single byte array or a single text block.
            byte[] exported = interop.ExportCertificates(certList.Select(x => x.CertificateData), config.Format, config.Password);

            if (config.Encoding == CertificateEncoding.Byte)
            {
                host.WriteObject(exported);
                    
                if (config.File != null)
                {                        
                    interop.WriteToFile(config.File, exported);
                }
            }
            else
            {
                string encoded = EncodeBase64Certificate(exported);
                host.WriteObject(encoded);

                if (config.File != null)
                {                        
                    interop.WriteToFile(config.File, encoded);
                }
            }
        }

        /// <summary>
        /// Returns the stored list itself, or a new empty list when the state holds no
        /// CertificateList value.
        /// </summary>
        private static List<ICertificate> DecodeState(IParameterCollection state)
        {
            ParameterValue certListValue = state.Get(ParameterId.CertificateList);
            if (!certListValue.IsEmpty)
            {
                return (List<ICertificate>)certListValue.Value;
            }

            return new List<ICertificate>();
        }

        private static IParameterCollection EncodeState(List<ICertificate> certList)
        {
            return new ParameterCollection(ParameterId.CertificateList, certList);
        }

        private static string EncodeBase64Certificate(byte[] rawData)
        {
            var base64cert = System.Convert.ToBase64String(rawData);
            return new StringBuilder()
                    .AppendLine("-----BEGIN CERTIFICATE-----")
                    .AppendLine(base64cert)
                    .AppendLine("-----END CERTIFICATE-----")
                    .ToString();           
        }
    }
}
