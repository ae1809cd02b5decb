/*
 * Read-only view of an X.509 certificate: names, validity, serial number and thumbprint, key and
 * signature algorithms, extensions such as key usages, policies, distribution points, alternative
 * names and name constraints, plus private key and chain status.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using SybeTix.ArsPowerShellSnapIn.Interop;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.PKI
{
    public interface ICertificate
    {
        string FriendlyName { get; }

        string IssuerDN { get; }
        string SubjectDN { get; }

        string IssuedTo { get; }
        string IssuedBy { get; }

        /// <summary>
        /// Validity checks take the current local time as an argument, so callers supply the clock.
        /// </summary>
        bool IsExpired(DateTime localNow);
        bool IsTimeValid(DateTime localNow);
        bool IsValid(DateTime localNow);

        DateTime ValidFrom { get; }
        DateTime ValidTo { get; }
        int Version { get; }
        string SerialNumber { get; }
        string Thumbprint { get; }

        /// <summary>
        /// The public key is exposed both as raw bytes and as a string.
        /// </summary>
        byte[] PublicKey { get; }
        string PublicKeyString { get; }
        Oid KeyAlgorithm { get; }
        string KeyAlgorithmParameters { get; }
        Oid SignatureAlgorithm { get; }
        string SKI { get; }
        /// <summary>
        /// KeyUsages is a flags value, while EnhancedKeyUsages lists OIDs.
        /// </summary>
        X509KeyUsageFlags KeyUsages { get; }
        IEnumerable<Oid> EnhancedKeyUsages { get; }

        IEnumerable<IPolicyInfo> Policies { get; }
        IEnumerable<ICrlDistributionPoint> CDP { get; }
        IEnumerable<IAlternativeName> SubjectAlternativeNames { get; }
        IEnumerable<IAlternativeName> IssuerAlternativeNames { get; }
        IEnumerable<IAccessDescription> AuthorityInformationAccess { get; }
        INameConstraints NameConstraints { get; }
        Oid Template { get; }
        bool CertificateAuthority { get; }

        bool HasPrivateKey { get; }
        bool Revoked { get; }

        bool PrivateKeyProtected { get; }
        bool PrivateKeyExportable { get; }

        bool CrossCertificate { get; }
        bool CertChainValid { get; }

        /// <summary>
        /// NativeObject is typed as the framework's X509Certificate2.
        /// </summary>
        X509Certificate2 NativeObject { get; }
        ICertificateData CertificateData { get; }

        string ToShortString();
    }
}
