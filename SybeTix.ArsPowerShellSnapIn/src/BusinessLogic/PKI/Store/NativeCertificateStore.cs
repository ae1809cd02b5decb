/*
 * Presents a single X509Certificate2 as a read-only store. Enumeration converts it through the
 * interop service into a CertificateImpl, and every write or CRL method throws
 * NotSupportedException. Unlike CertificateStore, which holds an already-wrapped certificate, this
 * store keeps the framework object and converts it on each request. Equality is by the interop
 * service and by the X509Certificate2 under object.Equals.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;

using SybeTix.ArsPowerShellSnapIn.Interop;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.PKI.Store
{
    internal class NativeCertificateStore : ICertificateStore
    {
        private readonly ICertificateInteropService interop;
        private readonly X509Certificate2 nativeCertificate;

        public NativeCertificateStore(ICertificateInteropService interop, X509Certificate2 nativeCertificate)
        {
            this.interop = interop;
            this.nativeCertificate = nativeCertificate;
        }

        /// <summary>
        /// Wraps the certificate anew on every call, so two enumerations return different
        /// CertificateImpl objects for the same certificate.
        /// </summary>
        IEnumerable<ICertificate> ICertificateStore.EnumerateCerticates()
        {
            return new[]
                {
                    new CertificateImpl(interop.Wrap(nativeCertificate))
                };
        }

        /// <summary>
        /// The native certificate is fixed at construction, so there is nothing to add to or remove
        /// from.
        /// </summary>
        IEnumerable<ICertificate> ICertificateStore.AddCertificates(IEnumerable<ICertificate> certificates)
        {
            throw new NotSupportedException();
        }

        IEnumerable<ICertificate> ICertificateStore.RemoveCertificates(IEnumerable<ICertificate> certificates)
        {
            throw new NotSupportedException();
        }

        public string GetAddCertificateWarning(ICertificate certificate)
        {
            return null;
        }

        public IEnumerable<ICRLInfo> EnumerateCRL()
        {
            throw new NotSupportedException();
        }

        public IEnumerable<ICRLInfo> AddCRL(IEnumerable<ICRLInfo> crl)
        {
            throw new NotSupportedException();
        }

        public IEnumerable<ICRLInfo> RemoveCRL(IEnumerable<ICRLInfo> crl)
        {
            throw new NotSupportedException();
        }

        #region Equals
        public bool Equals(NativeCertificateStore other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            return Equals(other.interop, this.interop) && Equals(other.nativeCertificate, this.nativeCertificate);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The exact type check keeps other store types unequal to this one, even when they
            // hold the same certificate.
            if (obj.GetType() != typeof (NativeCertificateStore)) return false;
            return Equals((NativeCertificateStore) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Unchecked so the multiplication may wrap, and both fields must be non-null. For
                // example, hashes 5 and 9 give 5*397 = 1985, and 1985 XOR 9 = 1992.
                return (interop.GetHashCode()*397) ^ nativeCertificate.GetHashCode();
            }
        }

        /// <summary>
        /// Same null handling as the other stores: static object.Equals treats two nulls as equal.
        /// </summary>
        public static bool operator ==(NativeCertificateStore left, NativeCertificateStore right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(NativeCertificateStore left, NativeCertificateStore right)
        {
            return !Equals(left, right);
        }
        #endregion
    }
}
