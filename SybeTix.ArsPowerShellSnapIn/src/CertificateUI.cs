/*
 * Wraps a certificate store's name and location and a certificate object for display, giving both
 * value equality. X509CertificateStoreUI treats two instances as equal when both name and location
 * match. X509CertificateUI forwards each property to the wrapped ICertificate. Its time-dependent
 * checks are recomputed against the local clock on every read, and its sequence-valued data is
 * copied into new arrays. Its equality and hash code come from the wrapped ICertificate, so two
 * wrappers around equal certificates compare equal.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.PKI;
using SybeTix.ArsPowerShellSnapIn.Interop;

namespace SybeTix.ArsPowerShellSnapIn
{
    /// <summary>
    /// Holds an immutable store name and store location pair used to identify a certificate store.
    /// </summary>
    public class X509CertificateStoreUI
    {
        private readonly string name;
        private readonly StoreLocation location;

        public X509CertificateStoreUI(string name, StoreLocation location)
        {
            this.name = name;
            this.location = location;
        }

        public string Name { get { return name; } }
        
        public StoreLocation Location { get { return location; } }

        public bool Equals(X509CertificateStoreUI obj)
        {
            if (ReferenceEquals(null, obj))
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            // The static object.Equals treats two null names as equal and otherwise uses string
            // equality, which is case-sensitive and ordinal.
            return Equals(obj.name, name) && Equals(obj.location, location);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            // Requires the exact type, so an instance of a derived class never equals a base
            // instance, and the comparison stays symmetric.
            if (obj.GetType() != typeof(X509CertificateStoreUI))
                return false;

            return Equals((X509CertificateStoreUI)obj);
        }

        public override int GetHashCode()
        {
            // Multiplication binds tighter than XOR, so this is (nameHash * 397) ^ locationHash,
            // and overflow wraps in the default unchecked context. Equal name and location always
            // give equal hashes, as Equals requires.
            return name.GetHashCode() * 397 ^ location.GetHashCode();
        }

        public static bool operator ==(X509CertificateStoreUI left, X509CertificateStoreUI right)
        {
            // object.Equals returns true when both sides are null and false when exactly one is
            // null. Otherwise it calls the virtual Equals(object) above.
            return Equals(left, right);
        }

        public static bool operator !=(X509CertificateStoreUI left, X509CertificateStoreUI right)
        {
            return !Equals(left, right);
        }
    }

    /// <summary>
    /// Read-only adapter over an ICertificate that exposes its fields as plain properties.
    /// </summary>
    public class X509CertificateUI
    {
        private readonly ICertificate cert;

        public X509CertificateUI(ICertificate cert)
        {
            this.cert = cert;
        }

		public string FriendlyName { get { return cert.FriendlyName; } }
		public string IssuerDN { get { return cert.IssuerDN; } }
		public string SubjectDN { get { return cert.SubjectDN; } }
		public string IssuedTo { get { return cert.IssuedTo; } }
		public string IssuedBy { get { return cert.IssuedBy; } }
		/// <summary>
		/// DateTime.Now is read on each access, so consecutive reads can differ if a validity
		/// boundary passes between them.
		/// </summary>
		public bool Expired { get { return cert.IsExpired(DateTime.Now); } }
		public bool Valid { get { return cert.IsValid(DateTime.Now); } }
		public bool CertTimeValid { get { return cert.IsTimeValid(DateTime.Now); } }
		public bool CertChainValid { get { return cert.CertChainValid; } }
		public bool Revoked { get { return cert.Revoked; } }
		public bool HasPrivateKey { get { return cert.HasPrivateKey; } }
		public bool PrivateKeyProtected { get { return cert.PrivateKeyProtected; } }
		public bool PrivateKeyExportable { get { return cert.PrivateKeyExportable; } }
		public DateTime ValidFrom { get { return cert.ValidFrom; } }
		public DateTime ValidTo { get { return cert.ValidTo; } }
		public int Version { get { return cert.Version; } }
		public string SerialNumber { get { return cert.SerialNumber; } }
		public string Thumbprint { get { return cert.Thumbprint; } }
		public byte[] PublicKey { get { return cert.PublicKey; } }
		public string PublicKeyString { get { return cert.PublicKeyString; } }
		public Oid KeyAlgorithm { get { return cert.KeyAlgorithm; } }
		public string KeyAlgorithmParameters { get { return cert.KeyAlgorithmParameters; } }
		public Oid SignatureAlgorithm { get { return cert.SignatureAlgorithm; } }
        public string SubjectKeyIdentifier { get { return cert.SKI; } }
        public X509KeyUsageFlags KeyUsages { get { return cert.KeyUsages; } }
        /// <summary>
        /// Enumerable.ToArray builds a new array on every read, so callers can change the result
        /// without affecting the certificate. The sequence is enumerated again on each access.
        /// </summary>
        public Oid[] EnhancedKeyUsages { get { return cert.EnhancedKeyUsages.ToArray(); } }
        public IPolicyInfo[] Policies { get { return cert.Policies.ToArray(); } }
        public ICrlDistributionPoint[] CDP { get { return cert.CDP.ToArray(); } }
        public IAlternativeName[] SubjectAlternativeNames { get { return cert.SubjectAlternativeNames.ToArray(); } }
        public IAlternativeName[] IssuerAlternativeNames { get { return cert.IssuerAlternativeNames.ToArray(); } }
        public IAccessDescription[] AIA { get { return cert.AuthorityInformationAccess.ToArray(); } }
        public INameConstraints NameConstraints { get { return cert.NameConstraints; } }
        public Oid Template { get { return cert.Template; } }
        public bool CertificateAuthority { get { return cert.CertificateAuthority; } }
        public bool CrossCertificate { get { return cert.CrossCertificate; } }
        public X509Certificate2 NativeObject { get { return cert.NativeObject; } }
        
        /// <summary>
        /// Gives code inside this assembly the wrapped implementation, which the public properties
        /// only partly expose.
        /// </summary>
        internal ICertificate ImplementationObject { get { return cert; } }

        public bool Equals(X509CertificateUI other)
        {
            if (object.ReferenceEquals(null, other))
                return false;
            if (object.ReferenceEquals(this, other))
                return true;
            // Two wrappers are equal exactly when their ICertificate objects are equal by that
            // type's own Equals.
            return object.Equals(other.cert, this.cert);
        }

        public override bool Equals(object obj)
        {
            if (object.ReferenceEquals(null, obj))
                return false;
            if (object.ReferenceEquals(this, obj))
                return true;
            // Exact type check, so derived wrappers never compare equal to this class.
            if (obj.GetType() != typeof(X509CertificateUI))
                return false;

            return Equals((X509CertificateUI)obj);
        }

        public override int GetHashCode()
        {
            // Uses the wrapped certificate's hash so it agrees with the delegated Equals above.
            return cert.GetHashCode();
        }

        public static bool operator ==(X509CertificateUI left, X509CertificateUI right)
        {
            // Static object.Equals handles null operands before falling through to the virtual
            // Equals(object).
            return object.Equals(left, right);
        }

        public static bool operator !=(X509CertificateUI left, X509CertificateUI right)
        {
            return !object.Equals(left, right);
        }
    }
}
