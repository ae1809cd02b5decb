/*
 * Wraps one X509Certificate2 so callers read its fields, decoded extensions, chain checks and
 * private-key status through one object. Most properties pass straight through to the wrapped
 * certificate. The extension-based properties search the Extensions array, which is decoded once
 * on first use and then filtered by type. The two private-key properties share one key status,
 * queried at most once per instance. A default-constructed instance holds no certificate and
 * reports Invalid, so callers check Invalid before reading anything else.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using SybeTix.ArsPowerShellSnapIn.Interop;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.PKI
{
    /// <summary>
    /// Implements ICertificateData using cryptographic extensions to X509Certificate2
    /// </summary>
    public sealed class CertificateData : ICertificateData
    {
        /// <summary>
        /// Leaves cert null. NativeObject then returns null, and every other member except Invalid
        /// reads through cert, directly or via Extensions or HasPrivateKey, and throws
        /// NullReferenceException.
        /// </summary>
        public CertificateData()
        {
            Invalid = true;
        }

        [CLSCompliant(false)]
        public CertificateData(X509Certificate2 cert)
        {
            this.cert = cert;
            Invalid = false;
        }

        public string GetNameInfo(X509NameType type, bool issuer)
        {
            return cert.GetNameInfo(type, issuer);
        }

        public IEnumerable<X509Extension> Extensions
        {
            get
            {
                // Runs each extension through X509Utils.DecodeUnmanagedExtension once and stores
                // the resulting array in the same expression. Later reads, and every typed lookup
                // below, reuse the same decoded objects instead of decoding again.
                return extensions ??
                    (extensions = cert.Extensions.Cast<X509Extension>().Select(ext => X509Utils.DecodeUnmanagedExtension(ext)).ToArray());
            }
        }

        /// <summary>
        /// Returns the very instance this wrapper reads and writes. Changes made through Archived,
        /// FriendlyName or PrivateKey here are visible through NativeObject, and the reverse.
        /// </summary>
        public X509Certificate2 NativeObject
        {
            get
            {
                return cert;
            }
        }

        [CLSCompliant(false)]
        public bool Archived
        {
            get
            {
                return cert.Archived;
            }
            set
            {
                cert.Archived = value;
            }
        }

        [CLSCompliant(false)]
        public string FriendlyName
        {
            get
            {
                return cert.FriendlyName;
            }
            set
            {
                cert.FriendlyName = value;
            }
        }

        public bool HasPrivateKey
        {
            get
            {
                return cert.HasPrivateKey;
            }
        }

        public DateTime NotAfter
        {
            get
            {
                return cert.NotAfter;
            }
        }

        public DateTime NotBefore
        {
            get
            {
                return cert.NotBefore;
            }
        }

        public string Issuer
        {
            get
            {
                return cert.Issuer;
            }
        }

        public Oid KeyAlgorithm
        {
            get
            {
                return cert.PublicKey.Oid;
            }
        }

        [CLSCompliant(false)]
        public string KeyAlgorithmParameters
        {
            get
            {
                return cert.GetKeyAlgorithmParametersString();
            }
        }

        public AsymmetricAlgorithm PrivateKey
        {
            get
            {
                return cert.PrivateKey;
            }
            set
            {
                cert.PrivateKey = value;
            }
        }

        public PublicKey PublicKey
        {
            get
            {
                return cert.PublicKey;
            }
        }

        [CLSCompliant(false)]
        public byte[] PublicKeyBytes
        {
            get
            {
                return cert.GetPublicKey();
            }
        }

        public string PublicKeyString
        {
            get
            {
                return cert.GetPublicKeyString();
            }
        }

        public string SerialNumber
        {
            get
            {
                return cert.SerialNumber;
            }
        }

        public Oid SignatureAlgorithm
        {
            get
            {
                return cert.SignatureAlgorithm;
            }
        }

        public string Subject
        {
            get
            {
                return cert.Subject;
            }
        }

        public string Thumbprint
        {
            get
            {
                return cert.Thumbprint;
            }
        }

        public int Version
        {
            get
            {
                return cert.Version;
            }
        }

        // helper
        private IEnumerable<T> FindExtensions<T>() where T : X509Extension
        {
            // Filters by runtime type with as. An extension is found only if
            // DecodeUnmanagedExtension produced an instance of T or a subclass, so an extension
            // left as a plain X509Extension never matches a specialised T.
            return
                from e in this.Extensions
                let it = e as T
                where it != default(T)
                select it;
        }

        private T FindExtension<T>() where T : X509Extension
        {
            // Takes the first match in certificate order, so the single-valued properties below
            // ignore any later extension of the same type.
            return FindExtensions<T>().FirstOrDefault();
        }

        public string SKI
        {
            get
            {
                var info = FindExtension<X509SubjectKeyIdentifierExtension>();
                // A certificate without a subject key identifier extension yields null rather than
                // an empty string.
                if (info == null) return null;
                return info.SubjectKeyIdentifier;
            }
        }

        [CLSCompliant(false)]
        public X509KeyUsageFlags KeyUsages
        {
            get
            {
                var info = FindExtension<X509KeyUsageExtension>();
                // An absent extension reports None, which cannot be told apart from a present
                // extension with no bits set.
                if (info == null) return X509KeyUsageFlags.None;
                return info.KeyUsages;
            }
        }

        public IEnumerable<Oid> EnhancedKeyUsages
        {
            get
            {
                var info = FindExtension<X509EnhancedKeyUsageExtension>();
                // An empty sequence means the extension is absent or lists no usages, and the two
                // cases look the same.
                if (info == null) return Enumerable.Empty<Oid>();
                return info.EnhancedKeyUsages.Cast<Oid>();
            }
        }

        public IEnumerable<IPolicyInfo> Policies
        {
            get
            {
                var policies = FindExtension<CertificatePoliciesExtension>();
                if (policies == null) return Enumerable.Empty<IPolicyInfo>();
                return policies.Policies;
            }
        }

        public IEnumerable<ICrlDistributionPoint> CrlDistributionPoints
        {
            get
            {
                var cdp = FindExtension<CrlDistributionPointExtension>();
                if (cdp == null) return Enumerable.Empty<ICrlDistributionPoint>();
                return cdp.DistributionPoints;
            }
        }

        public IEnumerable<IAlternativeName> SubjectAlternativeNames
        {
            get
            {
                var sans = FindExtensions<SubjectAlternativeNameExtension>();
                // Concatenates the names from every SAN extension, not just the first, in
                // extension order. With none present it returns an empty list, never null; for
                // example, two SAN extensions holding 2 and 1 names yield 3 names.
                return sans.Aggregate(new List<IAlternativeName>(),
                    (acc, ext) =>
                    {
                        acc.AddRange(ext.AlternativeNames);
                        return acc;
                    });
            }
        }

        public IEnumerable<IAlternativeName> IssuerAlternativeNames
        {
            get
            {
                var ians = FindExtensions<IssuerAlternativeNameExtension>();
                // Same merge as SubjectAlternativeNames, applied to every issuer alternative name
                // extension.
                return ians.Aggregate(new List<IAlternativeName>(),
                    (acc, ext) =>
                    {
                        acc.AddRange(ext.AlternativeNames);
                        return acc;
                    });
            }
        }

        public IEnumerable<IAccessDescription> AuthorityInformationAccess
        {
            get
            {
                var aia = FindExtension<AuthorityInformationAccessExtension>();
                if (aia == null) return Enumerable.Empty<IAccessDescription>();
                return aia.AIA;
            }
        }

        public INameConstraints NameConstraints
        {
            get
            {
                var constraints = FindExtension<NameConstraintsExtension>();
                // Returns null when the extension is absent, unlike the sequence properties, which
                // return empty.
                if (constraints == null) return null;
                return constraints.NameConstraints;
            }
        }

        public Oid Template
        {
            get
            {
                var template = FindExtension<CertTemplateExtension>();
                if (template == null) return null;
                return template.Template;
            }
        }

        public bool CertificateAuthority
        {
            get
            {
                var basic = FindExtension<X509BasicConstraintsExtension>();
                // A certificate without basic constraints counts as not a CA.
                if (basic == null) return false;
                return basic.CertificateAuthority;
            }
        }

        public bool Revoked
        {
            get
            {
                // Builds with the default chain policy, so revocation checking follows X509Chain
                // defaults. A build that succeeds means not revoked.
                var chain = new X509Chain();
                var status = chain.Build(cert);
                if (!status)
                {
                    // True only if the build failed and some status entry carries the Revoked bit.
                    // A chain that fails only for other reasons, such as an untrusted root,
                    // reports false.
                    return chain.ChainStatus.Any(
                        s => (s.Status & X509ChainStatusFlags.Revoked) == X509ChainStatusFlags.Revoked
                    );
                }
                return false;
            }
        }

        public bool CertChainValid
        {
            get
            {
                // The true argument makes the chain build in the machine context.
                var chain = new X509Chain(true);
                // Ignores expiry and any revocation status that cannot be determined at end, CA
                // and root level. An expired certificate with a trusted chain still returns true,
                // while a known revocation or an untrusted root still fails.
                chain.ChainPolicy.VerificationFlags = X509VerificationFlags.IgnoreNotTimeValid | 
                                                      X509VerificationFlags.IgnoreEndRevocationUnknown | 
                                                      X509VerificationFlags.IgnoreCertificateAuthorityRevocationUnknown |
                                                      X509VerificationFlags.IgnoreRootRevocationUnknown;
                return chain.Build(cert);
            }
        }

        public bool PrivateKeyProtected
        {
            get
            {
                // Checked first so QueryKeyStatus never runs for a certificate without a private
                // key; such a certificate reports false.
                if (!HasPrivateKey) return false;
                // keyStatus is shared with PrivateKeyExportable, so whichever property runs first
                // does the query and the other reuses the result.
                if (keyStatus == null)
                {
                    keyStatus = X509Utils.QueryKeyStatus(cert);
                }
                return keyStatus.Protected;
            }
        }

        public bool PrivateKeyExportable
        {
            get
            {
                // Same guard and shared cache as PrivateKeyProtected.
                if (!HasPrivateKey) return false;
                if (keyStatus == null)
                {
                    keyStatus = X509Utils.QueryKeyStatus(cert);
                }
                return keyStatus.Exportable;
            }
        }

        /// <summary>
        /// Set only by the constructors: true for the parameterless one, false when a certificate
        /// is wrapped.
        /// </summary>
        public bool Invalid { get; private set; }

        /// <summary>
        /// Null until Extensions is first read; it holds the decoded objects that every typed
        /// lookup filters.
        /// </summary>
        private X509Extension[] extensions;
        /// <summary>
        /// Null until a private-key property needs it and the certificate has a private key.
        /// </summary>
        private KeyStatus keyStatus;
        private readonly X509Certificate2 cert;
    }
}
