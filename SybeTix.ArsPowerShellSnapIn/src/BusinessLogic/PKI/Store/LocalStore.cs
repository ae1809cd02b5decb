/*
 * Represents a named system certificate store at a StoreLocation (current user or local machine).
 * Enumeration, adds, removes and CRL operations are all forwarded to the interop service with that
 * name and location. In the local machine location, certificates whose private key is protected
 * are skipped on add, and GetAddCertificateWarning returns the matching warning text for them.
 * Equality is by interop service, store name and location.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;

using SybeTix.ArsPowerShellSnapIn.Interop;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.PKI.Store
{
    internal class LocalStore : ICertificateStore
    {
        private readonly ICertificateInteropService interop;
        private readonly string storeName;
        private readonly StoreLocation storeLocation;

        public LocalStore(ICertificateInteropService interop, string storeName, StoreLocation storeLocation)
        {
            this.interop = interop;
            this.storeName = storeName;
            this.storeLocation = storeLocation;
        }

        IEnumerable<ICertificate> ICertificateStore.EnumerateCerticates()
        {
            // The interop call runs immediately, and only the wrapping of each item into a
            // CertificateImpl is deferred until the result is enumerated.
            return interop.EnumerateCertificates(storeName, storeLocation)
                .Select(data => (ICertificate)new CertificateImpl(data));
        }

        IEnumerable<ICertificate> ICertificateStore.AddCertificates(IEnumerable<ICertificate> certificates)
        {
            // Example: in LocalMachine, given certificate A with a protected private key and
            // certificate B without one, only B's data reaches interop. In CurrentUser both go
            // through.
            Func<ICertificate, bool> filter = storeLocation == StoreLocation.LocalMachine
                                                ? (Func<ICertificate, bool>)(x => !x.PrivateKeyProtected)
                                                : (Func<ICertificate, bool>)(x => true);
            // data is a lazy query, so the filter and the CertificateData reads run while interop
            // enumerates it, not on this line.
            var data = certificates.Where(cert => filter(cert)).Select(cert => cert.CertificateData);
            interop.AddCertificates(storeName, storeLocation, data);
            // The whole input is returned, including any certificate the filter skipped, so the
            // result does not show what was actually stored.
            return certificates;
        }

        IEnumerable<ICertificate> ICertificateStore.RemoveCertificates(IEnumerable<ICertificate> certificates)
        {
            // Removal applies no filter, so certificates with protected private keys are removed
            // like any other.
            var data = certificates.Select(cert => cert.CertificateData);
            interop.RemoveCertificates(storeName, storeLocation, data);
            return certificates;
        }

        /// <summary>
        /// Matches the filter in AddCertificates: it returns a warning for exactly the certificates
        /// an add would skip, and null otherwise.
        /// </summary>
        public string GetAddCertificateWarning(ICertificate certificate)
        {
            if(certificate.PrivateKeyProtected 
                && storeLocation == StoreLocation.LocalMachine)
            {
                return StringTable.W_ADD_USER_PROTECTED_CERT_TO_MACHINE_STORE;
            }
            return null;
        }

        public IEnumerable<ICRLInfo> EnumerateCRL()
        {
            return interop.EnumerateCRL(storeName, storeLocation);
        }

        /// <summary>
        /// Unlike the certificate methods, CRL add and remove return whatever interop returns
        /// rather than the input.
        /// </summary>
        public IEnumerable<ICRLInfo> AddCRL(IEnumerable<ICRLInfo> crl)
        {
            return interop.AddCRL(storeName, storeLocation, crl);
        }

        public IEnumerable<ICRLInfo> RemoveCRL(IEnumerable<ICRLInfo> crl)
        {
            return interop.RemoveCRL(storeName, storeLocation, crl);
        }
        
        #region Equals
        public bool Equals(LocalStore other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            // Store names compare with ordinary string equality, which is ordinal and
            // case-sensitive, so names that differ only in case give unequal stores.
            return Equals(other.interop, this.interop) && Equals(other.storeName, this.storeName) && Equals(other.storeLocation, this.storeLocation);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != typeof (LocalStore)) return false;
            return Equals((LocalStore) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int result = interop.GetHashCode();
                // Needs a non-null storeName. The fields are hashed in the same order Equals
                // compares them.
                result = (result*397) ^ storeName.GetHashCode();
                result = (result*397) ^ storeLocation.GetHashCode();
                return result;
            }
        }

        public static bool operator ==(LocalStore left, LocalStore right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(LocalStore left, LocalStore right)
        {
            return !Equals(left, right);
        }
        #endregion
    }
}
