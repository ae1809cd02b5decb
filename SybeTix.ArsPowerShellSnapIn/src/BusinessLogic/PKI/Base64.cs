/*
 * PEM boundary lines that wrap Base64-encoded certificates and certificate revocation lists in
 * text form.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.PKI
{
    internal static class Base64
    {
        public const string BeginCertificate = "-----BEGIN CERTIFICATE-----";
        public const string EndCertificate = "-----END CERTIFICATE-----";

        /// <summary>
        /// CRLs use their own X509 CRL markers.
        /// </summary>
        public const string BeginCRL = "-----BEGIN X509 CRL-----";
        public const string EndCRL = "-----END X509 CRL-----";
    }
}
