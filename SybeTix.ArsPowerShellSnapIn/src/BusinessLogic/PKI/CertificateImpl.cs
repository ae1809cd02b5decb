using System.Collections.Generic;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using SybeTix.ArsPowerShellSnapIn.Interop;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.PKI
{
    /// <summary>
    /// Provides access to X509 digital certificate.
    /// </summary>
    internal class CertificateImpl : ICertificate
    {
        /// <summary>
        /// Every certificate property is read through to this object on each access, so values
        /// reflect its current state and nothing is cached here.
        /// </summary>
        private readonly ICertificateData cert;
        /// <summary>
        /// Fixed at construction and held here rather than read from the certificate data, so the
        /// same data can be wrapped with either setting.
        /// </summary>
        private readonly bool crossCertificate;

        /// <summary>
        /// Initializes a new instance of <see cref="CertificateImpl" /> class.
        /// </summary>
        /// <param name="cert">Certificate data.</param>
        public CertificateImpl(ICertificateData cert)
        {
            this.cert = cert;
            // A certificate built without the flag is never treated as a cross certificate, and
            // the flag is part of equality.
            crossCertificate = false;
        }

        /// <summary>
        /// Initializes a new instance of <see cref="CertificateImpl" /> class.
        /// </summary>
        /// <param name="cert">Certificate data.</param>
        /// <param name="crossCertificate">
        /// Boolean value indicating cross
        /// certificate.
        /// </param>
        public CertificateImpl(ICertificateData cert, bool crossCertificate)
        {
            this.cert = cert;
            this.crossCertificate = crossCertificate;
        }

        #region ICertificate Members

        /// <summary>
        /// default certificate checking
        /// </summary>
        /// <param name="localNow">current local time</param>
        /// <returns>true - certificate is expired / false - otherwise</returns>
        public bool IsExpired(System.DateTime localNow)
        {
            // Strict comparison: a certificate whose NotAfter equals localNow is not yet expired.
            // This is not the negation of IsTimeValid, because a certificate not yet valid is also
            // not expired.
            return this.ValidTo < localNow;
        }

        /// <summary>
        /// default certificate checking
        /// </summary>
        /// <param name="localNow">current local time</param>
        /// <returns>true - certificate is valid / false - otherwise</returns>
        public bool IsTimeValid(System.DateTime localNow)
        {
            return localNow > ValidFrom && localNow < ValidTo;
        }

        /// <summary>
        /// default certificate checking
        /// </summary>
        /// <param name="localNow">current local time</param>
        /// <returns>true - certificate is valid / false - otherwise</returns>
        public bool IsValid(System.DateTime localNow)
        {
            // The chain flag is checked first and short-circuits, so the date checks run only for
            // a certificate whose chain is flagged valid.
            return CertChainValid && IsTimeValid(localNow);
        }

        /// <summary>
        /// One-line summary of issuer and subject simple names, for example "[IssuedBy] Root CA
        /// [IssuedTo] server01". A null name leaves its label followed by nothing.
        /// </summary>
        public string ToShortString()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append("[IssuedBy] ");
            sb.Append(IssuedBy);
            sb.Append(" [IssuedTo] ");
            sb.Append(IssuedTo);

            return sb.ToString();
        }

        /// <summary>
        /// friendly name of certificate
        /// </summary>
        public string FriendlyName
        {
            get
            {
                return cert.FriendlyName;
            }
        }

        /// <summary>
        /// Issuer distinguished name
        /// </summary>
        public string IssuerDN
        {
            get
            {
                return cert.Issuer;
            }
        }


        /// <summary>
        /// Subject
        /// </summary>
        public string SubjectDN
        {
            get
            {
                return cert.Subject;
            }
        }

        /// <summary>
        /// issued to value
        /// </summary>
        public string IssuedTo
        {
            get
            {
                // Second argument false reads the simple name from the subject; IssuedBy passes
                // true to read it from the issuer instead.
                return cert.GetNameInfo(X509NameType.SimpleName, false);
            }
        }

        /// <summary>
        /// issued by value
        /// </summary>
        public string IssuedBy
        {
            get
            {
                return cert.GetNameInfo(X509NameType.SimpleName, true);
            }
        }

        /// <summary>
        /// Valid from
        /// </summary>
        public System.DateTime ValidFrom
        {
            get
            {
                return cert.NotBefore;
            }
        }

        /// <summary>
        /// Valid to
        /// </summary>
        public System.DateTime ValidTo
        {
            get
            {
                // Compared directly with the localNow argument by the validity checks, so callers
                // should pass a time in the same kind (local or UTC) this returns.
                return cert.NotAfter;
            }
        }

        /// <summary>
        /// Certificate version
        /// </summary>
        public int Version
        {
            get
            {
                return cert.Version;
            }
        }

        /// <summary>
        /// Serial number
        /// </summary>
        public string SerialNumber
        {
            get
            {
                return cert.SerialNumber;
            }
        }
        public string Thumbprint
        {
            get
            {
                return cert.Thumbprint;
            }
        }

        /// <summary>
        /// Public key of DER encoded certificate
        /// </summary>
        public byte[] PublicKey
        {
            get
            {
                return cert.PublicKeyBytes;
            }
        }
        
        public string PublicKeyString
        {
            get
            {
                return cert.PublicKeyString;
            }
        }

        /// <summary>
        /// Algorithm used to create public key, for example: "DSA", "RSA", etc
        /// </summary>
        public Oid KeyAlgorithm
        {
            get
            {
                return cert.KeyAlgorithm;
            }
        }

        /// <summary>
        /// The key algorithm parameter, parameters are alg specific
        /// </summary>
        public string KeyAlgorithmParameters
        {
            get
            {
                return cert.KeyAlgorithmParameters;
            }
        }

        /// <summary>
        /// certificate signature algorithm
        /// </summary>
        public Oid SignatureAlgorithm
        {
            get
            {
                return cert.SignatureAlgorithm;
            }
        }

        /// <summary>
        /// SKI
        /// </summary>
        public string SKI
        {
            get
            {
                return cert.SKI;
            }
        }

        /// <summary>
        /// key usages
        /// </summary>
        public X509KeyUsageFlags KeyUsages
        {
            get
            {
                return cert.KeyUsages;
            }
        }

        /// <summary>
        /// enhanced key usages
        /// </summary>
        public IEnumerable<Oid> EnhancedKeyUsages
        {
            get
            {
                return cert.EnhancedKeyUsages;
            }
        }

        /// <summary>
        /// Policies
        /// </summary>
        public IEnumerable<IPolicyInfo> Policies
        {
            get
            {
                return cert.Policies;
            }
        }

        /// <summary>
        /// Access to CDPs
        /// </summary>
        public IEnumerable<ICrlDistributionPoint> CDP
        {
            get
            {
                return cert.CrlDistributionPoints;
            }
        }

        /// <summary>
        /// Access to SubjectAlternativeNames
        /// </summary>
        public IEnumerable<IAlternativeName> SubjectAlternativeNames
        {
            get
            {
                return cert.SubjectAlternativeNames;
            }
        }

        /// <summary>
        /// Access to IssuerAlternativeNames
        /// </summary>
        public IEnumerable<IAlternativeName> IssuerAlternativeNames
        {
            get
            {
                return cert.IssuerAlternativeNames;
            }
        }

        /// <summary>
        /// Access to AuthorityInformationAccess
        /// </summary>
        public IEnumerable<IAccessDescription> AuthorityInformationAccess
        {
            get
            {
                return cert.AuthorityInformationAccess;
            }
        }

        /// <summary>
        /// NameConstraints
        /// </summary>
        public INameConstraints NameConstraints
        {
            get
            {
                return cert.NameConstraints;
            }
        }

        /// <summary>
        /// Template
        /// </summary>
        public Oid Template
        {
            get
            {
                return cert.Template;
            }
        }

        /// <summary>
        /// get CertificateAuthority flag.
        /// </summary>
        public bool CertificateAuthority
        {
            get
            {
                return cert.CertificateAuthority;
            }
        }

        /// <summary>
        /// Default value in AD is false;
        /// </summary>
        public bool HasPrivateKey
        {
            get
            {
                return cert.HasPrivateKey;
            }
        }

        /// <summary>
        /// Certificate revocation value taken from AD
        /// </summary>
        public bool Revoked
        {
            get
            {
                return cert.Revoked;
            }
        }

        /// <summary>
        /// default value in AD is false;
        /// </summary>
        public bool PrivateKeyProtected
        {
            get
            {
                return cert.PrivateKeyProtected;
            }
        }

        /// <summary>
        /// default value in AD is false;
        /// </summary>
        public bool PrivateKeyExportable
        {
            get
            {
                return cert.PrivateKeyExportable;
            }
        }

        /// <summary>
        /// determines if certificate is cross certificate
        /// </summary>
        public bool CrossCertificate
        {
            get
            {
                // Comes from the constructor, not from the certificate data, unlike every other
                // property here.
                return crossCertificate;
            }
        }

        /// <summary>
        /// default value in AD is true;
        /// </summary>
        public bool CertChainValid
        {
            get
            {
                return cert.CertChainValid;
            }
        }

        /// <summary>
        /// Certificate native object
        /// </summary>
        public X509Certificate2 NativeObject
        {
            get
            {
                return cert.NativeObject;
            }
        }

        /// <summary>
        /// Underlying certificate data
        /// </summary>
        public ICertificateData CertificateData
        {
            get
            {
                // Exposes the same instance used for equality, so two wrappers over this object
                // compare equal when their cross flags match.
                return cert;
            }
        }

        #endregion

        public bool Equals(CertificateImpl obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Equality rests on the wrapped certificate data and the cross flag together: the same
            // data wrapped once as a cross certificate and once as a plain certificate gives two
            // unequal objects.
            return Equals(obj.cert, cert)
                   && obj.crossCertificate.Equals(crossCertificate);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Exact type match, so an instance of any subclass never equals a CertificateImpl even
            // when both wrap the same data, which keeps equality symmetric.
            if (obj.GetType() != typeof(CertificateImpl)) return false;
            return Equals((CertificateImpl)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Multiplying by the prime 397 before the XOR keeps the flag from cancelling into
                // the data hash. The unchecked block lets the product wrap on overflow instead of
                // throwing under checked builds. This must stay in step with Equals, so hash only
                // the two fields compared there.
                return (cert.GetHashCode() * 397) ^ crossCertificate.GetHashCode();
            }
        }

        public static bool operator ==(CertificateImpl left, CertificateImpl right)
        {
            // Static object.Equals handles null on either side and then calls the override, so the
            // operator never throws and two nulls compare equal.
            return Equals(left, right);
        }

        public static bool operator !=(CertificateImpl left, CertificateImpl right)
        {
            return !Equals(left, right);
        }
    }
}
