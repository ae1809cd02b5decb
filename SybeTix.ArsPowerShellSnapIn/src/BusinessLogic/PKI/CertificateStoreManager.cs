/*
 * Sends certificate and CRL operations to a store chosen on each call. Every method asks the store
 * factory for the store matching the given StoreConfig, forwards to the same-named store method
 * and returns its result unchanged. Nothing but the factory is kept between calls, so each
 * operation works on a newly created store.
 */
using System.Collections.Generic;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.PKI
{
    using Store;
    using SybeTix.ArsPowerShellSnapIn.Interop;

    class CertificateStoreManager : ICertificateStoreManager
    {
        private readonly ICertificateStoreFactory storeFactory;

        public CertificateStoreManager(ICertificateStoreFactory storeFactory)
        {
            this.storeFactory = storeFactory;
        }

        IEnumerable<ICertificate> ICertificateStoreManager.EnumerateCertificates(StoreConfig storeConfig)
        {
            // Stores are not cached, so two calls with the same config use separate store objects.
            var store = storeFactory.Create(storeConfig);

            return store.EnumerateCerticates();
        }

        /// <summary>
        /// The returned sequence is whatever the store reports for the given certificates, passed
        /// back without filtering.
        /// </summary>
        IEnumerable<ICertificate> ICertificateStoreManager.AddCertificates(
            StoreConfig storeConfig, 
            IEnumerable<ICertificate> certificates)
        {
            var store = storeFactory.Create(storeConfig);

            return store.AddCertificates(certificates);
        }

        IEnumerable<ICertificate> ICertificateStoreManager.RemoveCertificates(
            StoreConfig storeConfig, 
            IEnumerable<ICertificate> certificates)
        {
            var store = storeFactory.Create(storeConfig);

            return store.RemoveCertificates(certificates);
        }

        /// <summary>
        /// Only asks the store for warning text about this certificate; this method adds nothing
        /// itself.
        /// </summary>
        public string GetAddCertificateWarning(
            StoreConfig storeConfig, 
            ICertificate certificate)
        {
            var store = storeFactory.Create(storeConfig);

            return store.GetAddCertificateWarning(certificate);
        }

        public IEnumerable<ICRLInfo> EnumerateCRL(StoreConfig storeConfig)
        {
            var store = storeFactory.Create(storeConfig);

            return store.EnumerateCRL();
        }

        /// <summary>
        /// Follows the same create-then-forward pattern as the certificate methods, but with CRL
        /// entries.
        /// </summary>
        public IEnumerable<ICRLInfo> AddCRL(StoreConfig config, IEnumerable<ICRLInfo> crl)
        {
            var store = storeFactory.Create(config);

            return store.AddCRL(crl);
        }

        public IEnumerable<ICRLInfo> RemoveCRL(StoreConfig config, IEnumerable<ICRLInfo> crl)
        {
            var store = storeFactory.Create(config);

            return store.RemoveCRL(crl);
        }
    }
}
