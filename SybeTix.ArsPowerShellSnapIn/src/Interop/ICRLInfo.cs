/*
 * Decoded view of a CRL: header fields, numbering, validity times, revoked entries and the raw
 * encoded bytes.
 */
using System;
using System.Collections.Generic;

using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace SybeTix.ArsPowerShellSnapIn.Interop
{
    public interface ICRLInfo
    {
        CRLVersion Version { get; }
        Oid SignatureAlgorithm { get; }
        string Issuer { get; }
        string IssuedBy { get; }
        int Number { get; }
        /// <summary>
        /// BaseNumber, CertificateIndex, KeyIndex and NextPublish are nullable, so a CRL can lack
        /// them. Number is a plain int and is always present.
        /// </summary>
        int? BaseNumber { get; }
        uint? CertificateIndex { get; }
        uint? KeyIndex { get; }
        CRLType Type { get; }
        DateTime ThisUpdate { get; }
        DateTime NextUpdate { get; }
        DateTime? NextPublish { get; }
        IEnumerable<ICRLEntry> Entries { get; }
        byte[] RawData { get; }
        
        string ToShortString();
    }
}
