/*
 * Maps a StoreConfig to a certificate store by its StoreType: an AD object, a named local store at
 * a location, a single native certificate, or a certificate object. All stores but the
 * certificate-object one get the interop service, and only the AD object store gets the AD
 * helpers.
 */
using System;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.PKI.Store
{
    class StoreFactory : ICertificateStoreFactory
    {
        private readonly ICertificateInteropService interop;
        private readonly IADCertificateStoreHelpers adStoreHelpers;

        public StoreFactory(ICertificateInteropService interop, IADCertificateStoreHelpers adStoreHelpers)
        {
            this.interop = interop;
            this.adStoreHelpers = adStoreHelpers;
        }

        public ICertificateStore Create(StoreConfig storeConfig)
        {
            // Only the config fields used by the matched type are read; the others are ignored.
            if(storeConfig.StoreType == StoreType.ADObject)
            {
                return new ADObjectStore(interop, adStoreHelpers, storeConfig.TargetObject);
            }
            else if(storeConfig.StoreType == StoreType.LocalStore)
            {
                return new LocalStore(interop, storeConfig.StoreName, storeConfig.StoreLocation);
            }
            else if(storeConfig.StoreType == StoreType.NativeCertificate)
            {
                return new NativeCertificateStore(interop, storeConfig.NativeCertificate);
            }
            else if(storeConfig.StoreType == StoreType.Certificate)
            {
                return new CertificateStore(storeConfig.Certificate);
            }
            // Any StoreType not matched above ends here with an ArgumentException naming
            // storeConfig.
            throw new ArgumentException("Invalid store configuration", "storeConfig");
        }
    }
}
