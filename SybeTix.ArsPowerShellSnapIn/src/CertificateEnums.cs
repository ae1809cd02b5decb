/*
 * Enums for certificate containers, export formats, export modes and encodings, plus shared string
 * constants.
 */
namespace SybeTix.ArsPowerShellSnapIn
{

    public enum CAContainerType
    {
        RootCA = 1,
        SubCA = 2,
        AIA = 2,
        NTAuthCA = 3
    }

    public enum CertificateEncoding
    {
        /// <summary>
        /// Each member takes its number from ExportFormat: Byte and Binary both equal Cert (0), and
        /// Base64 equals SerializedCert (1).
        /// </summary>
        Byte = ExportFormat.Cert,
        Binary = ExportFormat.Cert,
        Base64 = ExportFormat.SerializedCert
    }

    public enum ExportFormat
    {
        Cert = 0,
        SerializedCert = 1,
        /// <summary>
        /// Pfx and Pkcs12 are the same value, 2, so either name parses to it.
        /// </summary>
        Pfx = 2,
        Pkcs12 = 2,
        Pkcs7 = 3,
        SerializedStore = 4
    }

    public enum ExportMode
    {
        /// <summary>
        /// Single is 0, so an unset ExportMode field means Single.
        /// </summary>
        Single = 0,
        Chain = 1,
        Collection = 2
    }

    public enum PKIContainerType
    {
        RootCA = 1,
        SubCA = 2,
        AIA = 2,
        NTAuthCA = 3,
        CDP = 4
    }

    /// <summary>
    /// Parameter-set names of the certificate cmdlets, as their siblings spell them out.
    /// </summary>
    public static class ADActionConstants
    {
        public const string Local = "Local", Directory = "Directory", Certificate = "Certificate", Signature = "Signature";
        public const string FileName = "FileName", File = "File", RawData = "RawData";
    }
}
