/*
 * Describes a certificate as read-only X.509 fields, three settable members, parsed extension
 * values built from the Interop types, and bool status flags. NativeObject exposes the underlying
 * X509Certificate2, so framework APIs can still be reached through it.
 */
using System;
using System.Collections.Generic;
using System.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

using SybeTix.ArsPowerShellSnapIn.Interop;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.PKI
{
    public interface ICertificateData
    {
        /// <summary>
        /// The arguments match X509Certificate2.GetNameInfo: type picks the name form, and issuer
        /// chooses the issuer name over the subject name.
        /// </summary>
        string GetNameInfo(X509NameType type, bool issuer);
        IEnumerable<X509Extension> Extensions { get; }
        X509Certificate2 NativeObject { get; }

        /// <summary>
        /// Archived, FriendlyName and PrivateKey are the only members with setters.
        /// </summary>
        bool Archived { get; set; }	
        string FriendlyName { get; set; }	
        bool HasPrivateKey { get; }
        DateTime NotAfter { get; }	
        DateTime NotBefore { get; }
        string Issuer { get; }
        Oid KeyAlgorithm { get; }	
        string KeyAlgorithmParameters { get; }
        AsymmetricAlgorithm PrivateKey { get; set; }
        PublicKey PublicKey { get; }	
        byte[] PublicKeyBytes { get; }	
        string PublicKeyString { get; }
        string SerialNumber { get; }
        Oid SignatureAlgorithm { get; }
        string Subject { get; }
        string Thumbprint { get; }
        int Version { get; }
        string SKI { get; }
        X509KeyUsageFlags KeyUsages { get; }
        IEnumerable<Oid> EnhancedKeyUsages { get; }
		
        /// <summary>
        /// NameConstraints, Template and CertificateAuthority are single values; the other
        /// extension members here are sequences.
        /// </summary>
        IEnumerable<IPolicyInfo> Policies { get; }
        IEnumerable<ICrlDistributionPoint> CrlDistributionPoints { get; }
        IEnumerable<IAlternativeName> SubjectAlternativeNames { get; }
        IEnumerable<IAlternativeName> IssuerAlternativeNames { get; }
        IEnumerable<IAccessDescription> AuthorityInformationAccess { get; }
        INameConstraints NameConstraints { get; }
        Oid Template { get; }
        bool CertificateAuthority { get; }
		
        /// <summary>
        /// IFilterConfig has bool? options with matching names for Revoked, PrivateKeyProtected and
        /// PrivateKeyExportable.
        /// </summary>
        bool Revoked { get; }
        bool CertChainValid { get; }
        bool PrivateKeyProtected { get; }
        bool PrivateKeyExportable { get; }
        bool Invalid { get; }
    }
}
