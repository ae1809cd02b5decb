/*
 * Filter criteria for certificates, grouped by type: string sequences for name and identifier
 * fields, flag sets for key usages, an int sequence for version, and bool? values for status
 * checks.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.PKI
{
    public interface IFilterConfig
    {
        IEnumerable<string> FriendlyName { get; }
        IEnumerable<string> IssuedTo { get; }
        IEnumerable<string> IssuedBy { get; }
        IEnumerable<string> IssuerDN { get; }
        IEnumerable<string> SubjectDN { get; }
        IEnumerable<string> SerialNumber { get; }
        IEnumerable<string> Thumbprint { get; }
        IEnumerable<string> PublicKey { get; }
        IEnumerable<string> KeyAlgorithm { get; }
        IEnumerable<string> KeyAlgorithmParameters { get; }
        IEnumerable<string> SignatureAlgorithm { get; }
        IEnumerable<string> SKI { get; }
        IEnumerable<string> Template { get; }
        /// <summary>
        /// Key usages come as an All and an Any pair, and so do enhanced key usages. This split
        /// matches the GetAllFilter and GetAnyFilter overloads of ICertificateHelperService.
        /// </summary>
        X509KeyUsageFlags AllKeyUsages { get; }
        X509KeyUsageFlags AnyKeyUsages { get; }
        
        IEnumerable<string> AllEnhancedKeyUsages { get; }
        IEnumerable<string> AnyEnhancedKeyUsages { get; }
        
        IEnumerable<int> Version { get; }
        
        /// <summary>
        /// Each bool? here has three states; ICertificateHelperService.GetFilter and GetLazyFilter
        /// take bool? patterns of the same kind.
        /// </summary>
        bool? IsExpired { get; }
        bool? IsValid { get; }
        bool? IsTimeValid { get; }
        bool? IsChainValid { get; }
        bool? IsCertificateAuthority { get; }
        bool? HasPrivateKey { get; }
        /// <summary>
        /// Now is part of the configuration, next to IsExpired and IsTimeValid.
        /// </summary>
        DateTime Now { get; }

        bool? Revoked { get; }
        bool? PrivateKeyProtected { get; }
        bool? PrivateKeyExportable { get; }
    }
}
