/*
 * Read-only settings for export and import: format, mode, encoding, key storage flags for import,
 * a SecureString password and a file name.
 */
using System.Security;
using System.Security.Cryptography.X509Certificates;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.PKI
{
    public interface IExportImportConfig
    {
        ExportFormat Format { get; }
        ExportMode Mode { get; }
        CertificateEncoding Encoding { get; }
        X509KeyStorageFlags ImportFlags { get; }
        SecureString Password { get; }
        string File { get; }
    }
}
