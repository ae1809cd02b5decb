/*
 * Turns encoded certificate and revocation-list data into the module's objects. Alternative names
 * go through CAPI.DecodeObject into CAPIBase structures and are read one entry at a time.
 * Integers, times and whole CertificateLists are parsed straight from their encoding with
 * System.Formats.Asn1. Every extension met in a list or entry passes through
 * DecodeUnmanagedExtension, so callers pick out typed wrappers with OfType. The store methods hand
 * a store's name, its location and the list's raw bytes to CrlStore.
 */
using System;
using System.Collections.Generic;
using System.Formats.Asn1;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using SybeTix.Stubs.Pki;

namespace SybeTix.ArsPowerShellSnapIn.Interop
{
    using System.Runtime.InteropServices;
    using static CAPIBase;

    /// <summary>
    /// Decoding helpers over CAPI and .NET's X509 classes: general names, integers and times of
    /// extensions, typed extension wrappers, private key status, and revocation lists (decoded, and
    /// kept in a local store's list store).
    /// </summary>
    internal static class X509Utils
    {
        /// <summary>
        /// DecodeAlternativeNameEntry recognises these other-name types by value; any other OID is
        /// shown as OID=hex.
        /// </summary>
        private const String szOID_UPN = "1.3.6.1.4.1.311.20.2.3";
        private const String szOID_NTDS_REPLICATION = "1.3.6.1.4.1.311.25.1";

        /// <summary>
        /// Names the OID from .NET's OID table; null when it has no name (as CryptFindOIDInfo
        /// returns no info). keyType 2 is CRYPT_OID_INFO_OID_KEY, the only key type used.
        /// </summary>
        internal static String FindOidInfo(UInt32 keyType, String oid, OidGroup group)
        {
            try
            {
                // The module's OidGroup is cast to the .NET enum by number, so the two enums must
                // keep the same values; a lookup that fails throws CryptographicException, which
                // becomes null.
                return Oid.FromOidValue(oid, (System.Security.Cryptography.OidGroup)group).FriendlyName;
            }
            catch (CryptographicException)
            {
                return null;
            }
        }

        internal static IAlternativeName[] DecodeAlternativeNames(Byte[] rawData)
        {
            SafeLocalAllocHandle handle;
            UInt32 size;
            // On failure, the exception carries Marshal.GetLastWin32Error; on success, the handle
            // owns the decoded buffer.
            if (!CAPI.DecodeObject(new IntPtr(CAPI.X509_ALTERNATE_NAME), rawData, out handle, out size))
                throw new CryptographicException(Marshal.GetLastWin32Error());
            // Every pointer in info points into this buffer, so all names are copied into managed
            // values before the handle is disposed.
            using (handle)
            {
                var info = Marshal.PtrToStructure<CERT_ALT_NAME_INFO>(handle.DangerousGetHandle());
                return DecodeAlternativeNames(ref info);
            }
        }

        internal static IAlternativeName[] DecodeAlternativeNames(ref CERT_ALT_NAME_INFO info)
        {
            // Entry i sits at rgAltEntry + i * size; on 64-bit an entry is 24 bytes, so the third
            // entry (i = 2) starts 48 bytes in.
            var names = new IAlternativeName[info.cAltEntry];
            for (Int32 i = 0; i < names.Length; i++)
            {
                var entry = Marshal.PtrToStructure<CERT_ALT_NAME_ENTRY>(info.rgAltEntry + i * Marshal.SizeOf<CERT_ALT_NAME_ENTRY>());
                names[i] = DecodeAlternativeNameEntry(ref entry);
            }
            return names;
        }

        /// <summary>
        /// Reads one general name: the UPN and GUID other names by their values, directory names
        /// as X.500 names, IP addresses (a name constraint's as address/mask), the rest as text.
        /// </summary>
        internal static IAlternativeName DecodeAlternativeNameEntry(ref CERT_ALT_NAME_ENTRY entry)
        {
            // The native choice is cast straight to AltNameType, so that enum's numbers must
            // follow CryptoAPI's; a choice none of the cases handles becomes Unknown with empty
            // text.
            var type = (AltNameType)entry.dwAltNameChoice;
            switch (type)
            {
                case AltNameType.Other:
                    var other = Marshal.PtrToStructure<CERT_OTHER_NAME>(entry.Value.pOtherName);
                    Byte[] value = BlobBytes(other.Value);
                    // The value is parsed under BER, which also accepts DER; a tag that doesn't
                    // match what is read throws AsnContentException.
                    var reader = new AsnReader(value, AsnEncodingRules.BER);
                    if (other.pszObjId == szOID_UPN)
                        return new AltName(AltNameType.UPN, reader.ReadCharacterString(UniversalTagNumber.UTF8String));
                    if (other.pszObjId == szOID_NTDS_REPLICATION)
                        return new AltName(AltNameType.GUID, new Guid(reader.ReadOctetString()).ToString());
                    return new AltName(AltNameType.Other, other.pszObjId + "=" + Convert.ToHexString(value));
                case AltNameType.Email:
                case AltNameType.DNS:
                case AltNameType.URL:
                    return new AltName(type, Marshal.PtrToStringUni(entry.Value.pwszName));
                case AltNameType.DN:
                    return new AltName(type, new X500DistinguishedName(BlobBytes(entry.Value.Blob)).Name);
                case AltNameType.IP:
                    Byte[] address = BlobBytes(entry.Value.Blob);
                    if (address.Length == 8 || address.Length == 32)
                        return new AltName(type, new IPAddress(address.Take(address.Length / 2).ToArray()) + "/" + new IPAddress(address.Skip(address.Length / 2).ToArray()));
                    return new AltName(type, new IPAddress(address).ToString());
                case AltNameType.OID:
                    return new AltName(type, Marshal.PtrToStringAnsi(entry.Value.pszRegisteredID));
                case AltNameType.X400:
                case AltNameType.EDI:
                    // X.400 and EDI names are not parsed; their encoded bytes are shown as hex.
                    return new AltName(type, Convert.ToHexString(BlobBytes(entry.Value.Blob)));
                default:
                    return new AltName(AltNameType.Unknown, String.Empty);
            }
        }

        /// <summary>
        /// Copies the bytes into managed memory so the result outlives the decode handle; a cbData
        /// of 0 gives an empty array.
        /// </summary>
        private static Byte[] BlobBytes(CRYPTOAPI_BLOB blob)
        {
            var bytes = new Byte[blob.cbData];
            Marshal.Copy(blob.pbData, bytes, 0, bytes.Length);
            return bytes;
        }

        internal static Int32 DecodeInteger(Byte[] rawData)
        {
            // ReadInteger returns a BigInteger, and the explicit cast throws OverflowException for
            // any value outside Int32's range.
            return (Int32)new AsnReader(rawData, AsnEncodingRules.BER).ReadInteger();
        }

        internal static DateTime DecodeDateTime(Byte[] rawData)
        {
            return ReadTime(new AsnReader(rawData, AsnEncodingRules.BER));
        }

        /// <summary>
        /// Time ::= UTCTime | GeneralizedTime, given in local time as X509Certificate2's dates are.
        /// </summary>
        private static DateTime ReadTime(AsnReader reader)
        {
            // The reader is chosen by peeking at the next tag; any tag that isn't UTCTime goes to
            // ReadGeneralizedTime, which throws if that tag doesn't match either.
            DateTimeOffset time = reader.PeekTag().HasSameClassAndValue(Asn1Tag.UtcTime) ? reader.ReadUtcTime() : reader.ReadGeneralizedTime();
            return time.LocalDateTime;
        }

        /// <summary>
        /// Gives the extensions the module decodes itself their typed wrapper; the others stay as
        /// .NET made them.
        /// </summary>
        internal static X509Extension DecodeUnmanagedExtension(X509Extension extension)
        {
            // Each wrapper is given the original extension and its critical flag; an OID not
            // listed comes back as the same instance, unchanged.
            switch (extension.Oid.Value)
            {
                case "2.5.29.17": return new SubjectAlternativeNameExtension(extension, extension.Critical);
                case "2.5.29.18": return new IssuerAlternativeNameExtension(extension, extension.Critical);
                case "2.5.29.20": return new CrlNumberExtension(extension, extension.Critical);
                case "2.5.29.21": return new CrlReasonExtension(extension, extension.Critical);
                case "2.5.29.27": return new DeltaCrlExtension(extension, extension.Critical);
                case "2.5.29.30": return new NameConstraintsExtension(extension, extension.Critical);
                case "2.5.29.31": return new CrlDistributionPointExtension(extension, extension.Critical);
                case "2.5.29.32": return new CertificatePoliciesExtension(extension, extension.Critical);
                case "1.3.6.1.5.5.7.1.1": return new AuthorityInformationAccessExtension(extension, extension.Critical);
                case "1.3.6.1.4.1.311.21.1": return new CAVersionExtension(extension, extension.Critical);
                case "1.3.6.1.4.1.311.21.3": return new CrlVirtualBaseExtension(extension, extension.Critical);
                case "1.3.6.1.4.1.311.21.4": return new CrlNextPublishExtension(extension, extension.Critical);
                case "1.3.6.1.4.1.311.21.7": return new CertTemplateExtension(extension, extension.Critical);
                default: return extension;
            }
        }

        /// <summary>
        /// Exportable when the private key can be exported; protected when its key container asks
        /// the user before each use (CSP keys only).
        /// </summary>
        internal static KeyStatus QueryKeyStatus(X509Certificate2 certificate)
        {
            var status = new KeyStatus();
            // Tries RSA, then ECDSA, then DSA and takes the first private key found; the using
            // block disposes it on every return path.
            using (AsymmetricAlgorithm key = (AsymmetricAlgorithm)certificate.GetRSAPrivateKey() ?? (AsymmetricAlgorithm)certificate.GetECDsaPrivateKey() ?? certificate.GetDSAPrivateKey())
            {
                // Without a private key of these three kinds, both flags stay false.
                if (key == null)
                    return status;
                var csp = key as ICspAsymmetricAlgorithm;
                // Only CSP-backed keys expose CspKeyContainerInfo, so any other key always reports
                // not protected.
                status.Protected = csp != null && csp.CspKeyContainerInfo.Protected;
                try
                {
                    // Exportability is tested by an actual export whose bytes are thrown away; a
                    // refusal arrives as CryptographicException and leaves Exportable false.
                    key.ExportPkcs8PrivateKey();
                    status.Exportable = true;
                }
                catch (CryptographicException)
                {
                }
            }
            return status;
        }

        /// <summary>
        /// Decodes a CertificateList (RFC 5280): the number, delta base, CA version and next
        /// publish come from its extensions, each entry's reason from the entry's extension.
        /// </summary>
        internal static ICRLInfo DecodeCRL(Byte[] rawData)
        {
            // The outer SEQUENCE is tbsCertList, signatureAlgorithm and signature; only
            // tbsCertList is read from it.
            AsnReader crl = new AsnReader(rawData, AsnEncodingRules.BER).ReadSequence();
            AsnReader tbs = crl.ReadSequence();
            var version = CRLVersion.CRL_V1;
            // version is OPTIONAL and appears only in v2 lists, where it is 1; when it is absent,
            // or any other number, the list counts as v1.
            if (tbs.PeekTag().HasSameClassAndValue(Asn1Tag.Integer))
                version = (Int32)tbs.ReadInteger() == 1 ? CRLVersion.CRL_V2 : CRLVersion.CRL_V1;
            // Only the algorithm's OID is kept; its parameters stay unread in the discarded inner
            // reader.
            var signatureAlgorithm = new Oid(tbs.ReadSequence().ReadObjectIdentifier());
            // ReadEncodedValue returns the issuer Name with its tag and length, which is the form
            // X500DistinguishedName decodes.
            String issuer = new X500DistinguishedName(tbs.ReadEncodedValue().ToArray()).Name;
            DateTime thisUpdate = ReadTime(tbs);
            DateTime nextUpdate = default(DateTime);
            // nextUpdate is OPTIONAL; when it is absent it stays default(DateTime), that is
            // DateTime.MinValue.
            if (tbs.HasData && (tbs.PeekTag().HasSameClassAndValue(Asn1Tag.UtcTime) || tbs.PeekTag().HasSameClassAndValue(Asn1Tag.GeneralizedTime)))
                nextUpdate = ReadTime(tbs);

            var entries = new List<ICRLEntry>();
            // revokedCertificates is OPTIONAL, and when it is absent the entry list is empty; a
            // plain SEQUENCE here can only be this field, because crlExtensions carries a [0] tag.
            if (tbs.HasData && tbs.PeekTag().HasSameClassAndValue(Asn1Tag.Sequence))
            {
                AsnReader revoked = tbs.ReadSequence();
                while (revoked.HasData)
                {
                    AsnReader entry = revoked.ReadSequence();
                    // The serial is kept as the hex of its two's-complement content bytes, leading
                    // zero included: serial 128 is encoded as 00 80 and kept as "0080".
                    String serialNumber = Convert.ToHexString(entry.ReadIntegerBytes().Span);
                    DateTime revocationDate = ReadTime(entry);
                    // crlEntryExtensions is OPTIONAL; when the entry has nothing left, Extensions
                    // returns an empty list and the reason is null.
                    var reason = Extensions(entry).OfType<CrlReasonExtension>().FirstOrDefault();
                    entries.Add(new CRLEntry(serialNumber, reason == null ? null : reason.Reason, revocationDate));
                }
            }

            // crlExtensions is an explicit [0] around Extensions: ReadSequence with the context
            // tag opens that wrapper, and Extensions reads the SEQUENCE inside it.
            var extensions = tbs.HasData ? Extensions(tbs.ReadSequence(new Asn1Tag(TagClass.ContextSpecific, 0))) : new List<X509Extension>();
            // Only the first wrapper of each type counts; a list without a CRL number reports 0,
            // and the presence of a Delta CRL Indicator alone makes the list a Delta.
            var number = extensions.OfType<CrlNumberExtension>().FirstOrDefault();
            var delta = extensions.OfType<DeltaCrlExtension>().FirstOrDefault();
            var caVersion = extensions.OfType<CAVersionExtension>().FirstOrDefault();
            var nextPublish = extensions.OfType<CrlNextPublishExtension>().FirstOrDefault();
            return new CRLInfo(version, signatureAlgorithm, issuer,
                number == null ? 0 : number.Number,
                delta == null ? CRLType.Base : CRLType.Delta,
                thisUpdate, nextUpdate, entries, rawData,
                nextPublish == null ? null : nextPublish.NextPublish,
                delta == null ? null : delta.Number,
                caVersion == null ? null : caVersion.CertificateIndex,
                caVersion == null ? null : caVersion.KeyIndex);
        }

        /// <summary>
        /// Extensions ::= SEQUENCE OF SEQUENCE { extnID, critical BOOLEAN DEFAULT FALSE, extnValue
        /// OCTET STRING }, read when the reader holds one, each given its typed wrapper.
        /// </summary>
        private static List<X509Extension> Extensions(AsnReader reader)
        {
            var result = new List<X509Extension>();
            if (!reader.HasData)
                return result;
            AsnReader extensions = reader.ReadSequence();
            while (extensions.HasData)
            {
                AsnReader extension = extensions.ReadSequence();
                String oid = extension.ReadObjectIdentifier();
                // critical is DEFAULT FALSE and so usually omitted; the && means ReadBoolean runs
                // only when the next tag is BOOLEAN.
                Boolean critical = extension.PeekTag().HasSameClassAndValue(Asn1Tag.Boolean) && extension.ReadBoolean();
                // The OCTET STRING's content is the extension's own encoding, which the typed
                // wrapper decodes in turn.
                result.Add(DecodeUnmanagedExtension(new X509Extension(oid, extension.ReadOctetString(), critical)));
            }
            return result;
        }

        internal static IEnumerable<ICRLInfo> EnumerateCRL(X509Store store)
        {
            // ToList decodes every list at once, so one malformed list throws before any result is
            // returned.
            return CrlStore.Enumerate(store.Name, store.Location).Select(DecodeCRL).ToList();
        }

        internal static ICRLInfo AddCRL(X509Store store, ICRLInfo crl)
        {
            // Returns the same crl it was given, so the caller can pass it on.
            CrlStore.Add(store.Name, store.Location, crl.RawData);
            return crl;
        }

        internal static ICRLInfo RemoveCRL(X509Store store, ICRLInfo crl)
        {
            // A false result from CrlStore.Remove becomes a CryptographicException naming the
            // store and the list.
            if (!CrlStore.Remove(store.Name, store.Location, crl.RawData))
                throw new CryptographicException("The store " + store.Name + " does not hold the revocation list " + crl.ToShortString() + ".");
            return crl;
        }
    }
}
