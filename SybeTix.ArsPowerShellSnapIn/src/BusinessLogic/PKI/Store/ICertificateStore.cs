/*
 * One store that offers the certificate and CRL operations of ICertificateStoreManager, but
 * without a StoreConfig argument. ICertificateStoreFactory builds one from a StoreConfig.
 */
using System.Collections.Generic;

using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;
using SybeTix.ArsPowerShellSnapIn.Interop;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.PKI.Store
{
    public interface ICertificateStore
    {
        IEnumerable<ICertificate> EnumerateCerticates();
        IEnumerable<ICertificate> AddCertificates(IEnumerable<ICertificate> certificates);
        IEnumerable<ICertificate> RemoveCertificates(IEnumerable<ICertificate> certificates);
        string GetAddCertificateWarning(ICertificate certificate);

        IEnumerable<ICRLInfo> EnumerateCRL();
        IEnumerable<ICRLInfo> AddCRL(IEnumerable<ICRLInfo> crl);
        IEnumerable<ICRLInfo> RemoveCRL(IEnumerable<ICRLInfo> crl);
    }
}
