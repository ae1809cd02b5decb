/*
 * A key-usage constant cast from an integer, not from named flags.
 */
using System.Security.Cryptography.X509Certificates;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.PKI
{
    public static class CertificateSettings
    {
        public const X509KeyUsageFlags EmptyKeyUsages = (X509KeyUsageFlags)9999999;
    }
}
