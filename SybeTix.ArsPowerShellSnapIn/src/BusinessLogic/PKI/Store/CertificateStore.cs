/*
 * Presents one in-memory certificate as a read-only store holding only that certificate.
 * Enumeration returns it. Every method that would add or remove certificates or touch CRLs throws
 * NotSupportedException, and GetAddCertificateWarning always returns null. Two stores are equal
 * when their certificates are equal under object.Equals.
 */
using System;
using System.Collections.Generic;

using SybeTix.ArsPowerShellSnapIn.Interop;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.PKI.Store
{
    internal class CertificateStore : ICertificateStore
    {
        private readonly ICertificate sourceCertificate;

        public CertificateStore(ICertificate sourceCertificate)
        {
            this.sourceCertificate = sourceCertificate;
        }

        /// <summary>
        /// Returns a new one-element array on each call, holding the same certificate reference. A
        /// null certificate from the constructor comes back as a single null element.
        /// </summary>
        IEnumerable<ICertificate> ICertificateStore.EnumerateCerticates()
        {
            return new[] { sourceCertificate };
        }

        /// <summary>
        /// Writes are not possible because the store is the certificate itself.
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
        public bool Equals(CertificateStore other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            return Equals(other.sourceCertificate, this.sourceCertificate);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // This is an exact type check, so derived types never equal this one.
            if (obj.GetType() != typeof (CertificateStore)) return false;
            return Equals((CertificateStore) obj);
        }

        public override int GetHashCode()
        {
            // Needs a non-null certificate, although Equals accepts a null one.
            return sourceCertificate.GetHashCode();
        }

        public static bool operator ==(CertificateStore left, CertificateStore right)
        {
            // Two null stores compare equal, and a null store never equals a non-null one.
            return Equals(left, right);
        }

        public static bool operator !=(CertificateStore left, CertificateStore right)
        {
            return !Equals(left, right);
        }
        #endregion
    }
}
