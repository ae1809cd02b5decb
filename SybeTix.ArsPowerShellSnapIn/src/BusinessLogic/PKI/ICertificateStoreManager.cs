/*
 * Runs certificate and CRL operations against a store that is named by a StoreConfig in every
 * call, so one manager can serve many stores. Add and remove calls take a sequence and return a
 * sequence of the same element type.
 */
using System.Collections.Generic;
using System.Security;

using SybeTix.ArsPowerShellSnapIn.Interop;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.PKI
{
    public interface ICertificateStoreManager
    {
        IEnumerable<ICertificate> EnumerateCertificates(StoreConfig store);
        
        IEnumerable<ICertificate> AddCertificates(
            StoreConfig store, 
            IEnumerable<ICertificate> certificates);
        
        IEnumerable<ICertificate> RemoveCertificates(
            StoreConfig store, 
            IEnumerable<ICertificate> certificates);

        string GetAddCertificateWarning(StoreConfig store, ICertificate certificate);

        IEnumerable<ICRLInfo> EnumerateCRL(StoreConfig store);
        
        /// <summary>
        /// The CRL methods call their store argument config, but it is the same StoreConfig the
        /// certificate methods take.
        /// </summary>
        IEnumerable<ICRLInfo> AddCRL(StoreConfig config, IEnumerable<ICRLInfo> crl);
        
        IEnumerable<ICRLInfo> RemoveCRL(StoreConfig config, IEnumerable<ICRLInfo> crl);
    }
}
