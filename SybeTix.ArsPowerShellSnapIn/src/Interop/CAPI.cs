/*
 * DecodeObject picks a layout by struct type, and NativeBlock.Build runs that layout twice over
 * the encoded bytes: once to measure, then once to write into one HGlobal allocation owned by the
 * returned handle. The layout functions read the ASN.1 with AsnReader and build the managed
 * structs. Every nested array, string and blob is placed through NativeBlock, which returns
 * pointers into the same block. Bad data that raises one of the caught exceptions is reported by a
 * false return and the last P/Invoke error. CryptFormatObject stands apart and turns one encoded
 * value into display text.
 */
using System;
using System.Collections.Generic;
using System.Formats.Asn1;
using System.Linq;
using System.Numerics;
using System.Reflection;
using System.Text;

namespace SybeTix.ArsPowerShellSnapIn.Interop
{
    using System.Runtime.InteropServices;
    using static CAPIBase;

    /// <summary>
    /// The CryptoAPI decoding calls the extension wrappers make, done with System.Formats.Asn1. As
    /// CryptDecodeObjectEx with CRYPT_DECODE_ALLOC_FLAG does, DecodeObject puts the decoded
    /// structure, with every array and string it points to, in one block owned by the handle.
    /// </summary>
    internal static class CAPI
    {
        /// <summary>
        /// Reported when the data cannot be parsed or does not fit the expected structure.
        /// </summary>
        private const Int32 CRYPT_E_ASN1_CORRUPT = unchecked((Int32)0x80093100);
        /// <summary>
        /// Reported when the struct type has no layout here.
        /// </summary>
        private const Int32 CRYPT_E_NOT_FOUND = unchecked((Int32)0x80092004);

        // lpszStructType values (wincrypt.h) this module decodes.
        internal const Int32 X509_ALTERNATE_NAME = 12;
        internal const Int32 X509_CERT_POLICIES = 16;
        internal const Int32 X509_AUTHORITY_INFO_ACCESS = 32;
        internal const Int32 X509_CRL_DIST_POINTS = 35;
        internal const Int32 X509_PKIX_POLICY_QUALIFIER_USERNOTICE = 46;
        internal const Int32 X509_NAME_CONSTRAINTS = 55;
        internal const Int32 X509_CERTIFICATE_TEMPLATE = 64;

        /// <summary>
        /// Indexed by CRL reason code. Index 7 has no name, so code 7 formats as "Unknown (7)", as
        /// does any code from 11 up.
        /// </summary>
        private static readonly String[] reasonNames =
        {
            "Unspecified", "Key Compromise", "CA Compromise", "Affiliation Changed", "Superseded",
            "Cessation of Operation", "Certificate Hold", null, "Remove From CRL", "Privilege Withdrawn", "AA Compromise"
        };

        /// <summary>
        /// On success it returns true with a handle whose block starts with the decoded top
        /// structure, and size is the number of bytes used. On failure the handle stays invalid,
        /// size stays 0 and the last P/Invoke error holds the reason.
        /// </summary>
        internal static Boolean DecodeObject(IntPtr structType, Byte[] rawData, out SafeLocalAllocHandle decodedValue, out UInt32 size)
        {
            decodedValue = SafeLocalAllocHandle.InvalidHandle;
            size = 0;
            Action<NativeBlock, AsnReader> layout = Layout(structType.ToInt32());
            if (layout == null)
            {
                Marshal.SetLastPInvokeError(CRYPT_E_NOT_FOUND);
                return false;
            }
            try
            {
                // A fresh AsnReader is made inside the layout, because Build runs the layout twice
                // and the first pass consumes the reader.
                decodedValue = NativeBlock.Build(block => layout(block, new AsnReader(rawData, AsnEncodingRules.BER)), out size);
                return true;
            }
            catch (Exception e) when (e is AsnContentException || e is ArgumentException || e is OverflowException)
            {
                // Bad tags, lengths or values surface as one of these three exception types and
                // are all reported as corrupt data; any other exception propagates.
                Marshal.SetLastPInvokeError(CRYPT_E_ASN1_CORRUPT);
            }
            return false;
        }

        /// <summary>
        /// Copies cbData bytes from unmanaged memory and decodes the copy; the caller's buffer is
        /// not kept.
        /// </summary>
        internal static Boolean DecodeObject(IntPtr structType, IntPtr pbData, UInt32 cbData, out SafeLocalAllocHandle decodedValue, out UInt32 size)
        {
            var rawData = new Byte[cbData];
            Marshal.Copy(pbData, rawData, 0, (Int32)cbData);
            return DecodeObject(structType, rawData, out decodedValue, out size);
        }

        /// <summary>
        /// Formats an encoded value for display. The CRL reason code reads as its name followed
        /// by the code, e.g. "Key Compromise (1)"; other values read as hex bytes.
        /// </summary>
        internal static String CryptFormatObject(UInt32 encodingType, UInt32 formatType, String oid, Byte[] rawData)
        {
            if (oid == szOID_CRL_REASON_CODE)
            {
                // The ENUMERATED content is read as a signed big-endian integer, so content byte
                // 01 gives 1.
                Int32 code = (Int32)new BigInteger(new AsnReader(rawData, AsnEncodingRules.BER).ReadEnumeratedBytes().Span, false, true);
                String name = code < reasonNames.Length ? reasonNames[code] : null;
                return String.Format("{0} ({1})", name ?? "Unknown", code);
            }
            // The bytes come out as lowercase two-digit hex separated by spaces: {0x30, 0x03}
            // gives "30 03", and an empty array gives an empty string.
            return String.Join(" ", rawData.Select(b => b.ToString("x2")));
        }

        /// <summary>
        /// Maps a struct type to a layout that reads the outer SEQUENCE and writes the matching top
        /// structure; null means the type is not handled here.
        /// </summary>
        private static Action<NativeBlock, AsnReader> Layout(Int32 structType)
        {
            switch (structType)
            {
                case X509_ALTERNATE_NAME: return (b, r) => b.Top<CERT_ALT_NAME_INFO>(() => AltNameInfo(b, r.ReadSequence()));
                case X509_CERT_POLICIES: return (b, r) => b.Top<CERT_POLICIES_INFO>(() => Policies(b, r.ReadSequence()));
                case X509_AUTHORITY_INFO_ACCESS: return (b, r) => b.Top<CERT_AUTHORITY_INFO_ACCESS>(() => InfoAccess(b, r.ReadSequence()));
                case X509_CRL_DIST_POINTS: return (b, r) => b.Top<CRL_DIST_POINTS_INFO>(() => DistPoints(b, r.ReadSequence()));
                // UserNotice and Template put nothing into the block themselves; their string
                // fields still land there when Write stores the top structure.
                case X509_PKIX_POLICY_QUALIFIER_USERNOTICE: return (b, r) => b.Top<CERT_POLICY_QUALIFIER_USER_NOTICE>(() => UserNotice(r.ReadSequence()));
                case X509_NAME_CONSTRAINTS: return (b, r) => b.Top<CERT_NAME_CONSTRAINTS_INFO>(() => NameConstraints(b, r.ReadSequence()));
                case X509_CERTIFICATE_TEMPLATE: return (b, r) => b.Top<CERT_TEMPLATE_EXT>(() => Template(r.ReadSequence()));
                default: return null;
            }
        }

        /// <summary>
        /// Yields each element's full encoding in its own reader, so the callee can read it by tag;
        /// the parent reader advances lazily as elements are taken.
        /// </summary>
        private static IEnumerable<AsnReader> Elements(AsnReader sequence)
        {
            while (sequence.HasData)
                yield return new AsnReader(sequence.ReadEncodedValue(), AsnEncodingRules.BER);
        }

        /// <summary>
        /// Builds a context-specific tag; callers pass constructed for tags that wrap other
        /// encodings and leave it false for tags on simple values.
        /// </summary>
        private static Asn1Tag Context(Int32 number, Boolean constructed = false)
        {
            return new Asn1Tag(TagClass.ContextSpecific, number, constructed);
        }

        /// <summary>
        /// GeneralName: dwAltNameChoice is the context tag plus one (1 other name … 9 registered id).
        /// </summary>
        internal static CERT_ALT_NAME_ENTRY AltNameEntry(NativeBlock block, AsnReader reader)
        {
            Asn1Tag tag = reader.PeekTag();
            // Any tag outside context-specific [0] to [8] is rejected, and DecodeObject's catch
            // turns it into corrupt data.
            if (tag.TagClass != TagClass.ContextSpecific || tag.TagValue > 8)
                throw new AsnContentException();
            // For example, a [2] tag gives choice 3.
            var entry = new CERT_ALT_NAME_ENTRY { dwAltNameChoice = (UInt32)tag.TagValue + 1 };
            switch (tag.TagValue)
            {
                case 0:
                    // An other name is a type OID followed by an explicitly tagged [0] value; only
                    // the encoding of the inner value is kept as the blob.
                    AsnReader other = reader.ReadSequence(tag);
                    var otherName = new CERT_OTHER_NAME { pszObjId = other.ReadObjectIdentifier() };
                    otherName.Value = block.Blob(other.ReadSequence(Context(0, true)).ReadEncodedValue().ToArray());
                    entry.Value.pOtherName = block.Put(otherName);
                    break;
                case 1:
                case 2:
                case 6:
                    // These three are IA5 strings under an implicit tag and are stored as UTF-16.
                    entry.Value.pwszName = block.PutString(reader.ReadCharacterString(UniversalTagNumber.IA5String, tag), true);
                    break;
                case 4:
                    // The directory name is explicitly tagged, so the blob is the encoding of the
                    // Name inside the tag.
                    entry.Value.Blob = block.Blob(reader.ReadSequence(tag).ReadEncodedValue().ToArray());
                    break;
                case 7:
                    // The address bytes are kept raw, for example four bytes for an IPv4 address.
                    entry.Value.Blob = block.Blob(reader.ReadOctetString(tag));
                    break;
                case 8:
                    // The registered OID is stored as dotted text in ANSI.
                    entry.Value.pszRegisteredID = block.PutString(reader.ReadObjectIdentifier(tag), false);
                    break;
                default:
                    // x400Address and ediPartyName keep their encoding.
                    entry.Value.Blob = block.Blob(reader.ReadEncodedValue().ToArray());
                    break;
            }
            return entry;
        }

        private static CERT_ALT_NAME_INFO AltNameInfo(NativeBlock block, AsnReader names)
        {
            // ToList decodes every entry, with its own strings and blobs, before the array is
            // reserved, so the entry array sits after them in the block.
            var entries = Elements(names).Select(name => AltNameEntry(block, name)).ToList();
            return new CERT_ALT_NAME_INFO { cAltEntry = (UInt32)entries.Count, rgAltEntry = block.PutArray(entries) };
        }

        private static CERT_POLICIES_INFO Policies(NativeBlock block, AsnReader policies)
        {
            var infos = new List<CERT_POLICY_INFO>();
            foreach (AsnReader policy in Elements(policies))
            {
                AsnReader info = policy.ReadSequence();
                var policyInfo = new CERT_POLICY_INFO { pszPolicyIdentifier = info.ReadObjectIdentifier() };
                var qualifiers = new List<CERT_POLICY_QUALIFIER_INFO>();
                // The qualifier list is optional; without it, the count is 0.
                if (info.HasData)
                {
                    foreach (AsnReader qualifier in Elements(info.ReadSequence()))
                    {
                        AsnReader pair = qualifier.ReadSequence();
                        var qualifierInfo = new CERT_POLICY_QUALIFIER_INFO { pszPolicyQualifierId = pair.ReadObjectIdentifier() };
                        // A qualifier is kept in its encoded form; one with no qualifier value
                        // gets an empty blob of length 0.
                        qualifierInfo.Qualifier = block.Blob(pair.HasData ? pair.ReadEncodedValue().ToArray() : new Byte[0]);
                        qualifiers.Add(qualifierInfo);
                    }
                }
                policyInfo.cPolicyQualifier = (UInt32)qualifiers.Count;
                policyInfo.rgPolicyQualifier = block.PutArray(qualifiers);
                infos.Add(policyInfo);
            }
            return new CERT_POLICIES_INFO { cPolicyInfo = (UInt32)infos.Count, rgPolicyInfo = block.PutArray(infos) };
        }

        /// <summary>
        /// UserNotice: only the explicit text (any DisplayText string type) is kept.
        /// </summary>
        private static CERT_POLICY_QUALIFIER_USER_NOTICE UserNotice(AsnReader notice)
        {
            var result = new CERT_POLICY_QUALIFIER_USER_NOTICE();
            // A nested SEQUENCE, the notice reference, is skipped. Anything else is read as a
            // character string of its own universal type, so a non-string tag fails as corrupt
            // data, and if several strings appear the last one wins.
            while (notice.HasData)
            {
                Asn1Tag tag = notice.PeekTag();
                if (tag.HasSameClassAndValue(Asn1Tag.Sequence))
                    notice.ReadSequence();
                else
                    result.pszDisplayText = notice.ReadCharacterString((UniversalTagNumber)tag.TagValue);
            }
            return result;
        }

        private static CERT_AUTHORITY_INFO_ACCESS InfoAccess(NativeBlock block, AsnReader access)
        {
            var descriptions = new List<CERT_ACCESS_DESCRIPTION>();
            foreach (AsnReader element in Elements(access))
            {
                AsnReader description = element.ReadSequence();
                // Each access description is a method OID followed directly by a GeneralName for
                // the location.
                var item = new CERT_ACCESS_DESCRIPTION { pszAccessMethod = description.ReadObjectIdentifier() };
                item.AccessLocation = AltNameEntry(block, description);
                descriptions.Add(item);
            }
            return new CERT_AUTHORITY_INFO_ACCESS { cAccDescr = (UInt32)descriptions.Count, rgAccDescr = block.PutArray(descriptions) };
        }

        private static CRL_DIST_POINTS_INFO DistPoints(NativeBlock block, AsnReader points)
        {
            var result = new List<CRL_DIST_POINT>();
            foreach (AsnReader element in Elements(points))
            {
                AsnReader point = element.ReadSequence();
                var dp = new CRL_DIST_POINT();
                // The [0] distribution point name is optional; when it is absent, the choice stays
                // 0.
                if (point.HasData && point.PeekTag().HasSameClassAndValue(Context(0)))
                {
                    AsnReader name = point.ReadSequence(Context(0, true));
                    // Inside [0], a [0] full-name list sets choice 1. Anything else, the name
                    // relative to the issuer, sets choice 2 and is skipped without being stored.
                    if (name.PeekTag().HasSameClassAndValue(Context(0)))
                    {
                        dp.DistPointName.dwDistPointNameChoice = 1;
                        dp.DistPointName.FullName = AltNameInfo(block, name.ReadSequence(Context(0, true)));
                    }
                    else
                    {
                        dp.DistPointName.dwDistPointNameChoice = 2;
                        name.ReadEncodedValue();
                    }
                }
                if (point.HasData && point.PeekTag().HasSameClassAndValue(Context(1)))
                {
                    // The reason bits keep the bit string's unused-bit count, so the last byte can
                    // be read correctly.
                    Byte[] reasons = point.ReadBitString(out Int32 unusedBits, Context(1));
                    dp.ReasonFlags = new CRYPT_BIT_BLOB { cbData = (UInt32)reasons.Length, pbData = block.PutBytes(reasons), cUnusedBits = (UInt32)unusedBits };
                }
                // Whatever is left must be the [2] CRL issuer name list; any other tag fails as
                // corrupt data.
                if (point.HasData)
                    dp.CRLIssuer = AltNameInfo(block, point.ReadSequence(Context(2, true)));
                result.Add(dp);
            }
            return new CRL_DIST_POINTS_INFO { cDistPoint = (UInt32)result.Count, rgDistPoint = block.PutArray(result) };
        }

        private static CERT_NAME_CONSTRAINTS_INFO NameConstraints(NativeBlock block, AsnReader constraints)
        {
            var info = new CERT_NAME_CONSTRAINTS_INFO();
            // Pass 0 reads the permitted subtrees [0] and pass 1 the excluded ones [1]; each list
            // is optional and, when absent, gets count 0.
            for (Int32 kind = 0; kind < 2; kind++)
            {
                var subtrees = new List<CERT_GENERAL_SUBTREE>();
                if (constraints.HasData && constraints.PeekTag().HasSameClassAndValue(Context(kind)))
                {
                    foreach (AsnReader element in Elements(constraints.ReadSequence(Context(kind, true))))
                    {
                        AsnReader subtree = element.ReadSequence();
                        var item = new CERT_GENERAL_SUBTREE { Base = AltNameEntry(block, subtree) };
                        if (subtree.HasData && subtree.PeekTag().HasSameClassAndValue(Context(0)))
                            item.dwMinimum = (UInt32)subtree.ReadInteger(Context(0));
                        // Any remaining field is the [1] maximum; fMaximum is set to 1 to mark
                        // that it was present.
                        if (subtree.HasData)
                        {
                            item.fMaximum = 1;
                            item.dwMaximum = (UInt32)subtree.ReadInteger(Context(1));
                        }
                        subtrees.Add(item);
                    }
                }
                if (kind == 0)
                {
                    info.cPermittedSubtree = (UInt32)subtrees.Count;
                    info.rgPermittedSubtree = block.PutArray(subtrees);
                }
                else
                {
                    info.cExcludedSubtree = (UInt32)subtrees.Count;
                    info.rgExcludedSubtree = block.PutArray(subtrees);
                }
            }
            return info;
        }

        private static CERT_TEMPLATE_EXT Template(AsnReader template)
        {
            // The template holds an OID, a major version and an optional minor version;
            // fMinorVersion is 1 only when the minor version is present.
            var result = new CERT_TEMPLATE_EXT { pszObjId = template.ReadObjectIdentifier() };
            result.dwMajorVersion = (UInt32)template.ReadInteger();
            if (template.HasData)
            {
                result.fMinorVersion = 1;
                result.dwMinorVersion = (UInt32)template.ReadInteger();
            }
            return result;
        }
    }

    /// <summary>
    /// One unmanaged block laid out in two passes: the first only measures, the second writes at
    /// the same offsets, so pointers between the parts are final when they are written.
    /// </summary>
    internal sealed class NativeBlock
    {
        /// <summary>
        /// Zero in the measuring pass, where Reserve hands out plain offsets whose pointers are
        /// later discarded.
        /// </summary>
        private readonly IntPtr start;
        /// <summary>
        /// Bytes reserved so far; after the measuring pass, it is the block size.
        /// </summary>
        private Int32 used;

        private NativeBlock(IntPtr start)
        {
            this.start = start;
        }

        private Boolean Writing
        {
            get { return this.start != IntPtr.Zero; }
        }

        /// <summary>
        /// Runs the layout once with no memory to measure it, allocates that many bytes, then runs
        /// it again to write. Both runs must make the same Reserve calls in the same order, or the
        /// pointers would not match the data.
        /// </summary>
        internal static SafeLocalAllocHandle Build(Action<NativeBlock> layout, out UInt32 size)
        {
            var measure = new NativeBlock(IntPtr.Zero);
            layout(measure);
            size = (UInt32)measure.used;
            // At least one byte is allocated, so an empty layout still yields a valid handle.
            var handle = new SafeLocalAllocHandle(Marshal.AllocHGlobal(Math.Max(measure.used, 1)));
            var block = new NativeBlock(handle.DangerousGetHandle());
            // The block is zeroed first, so alignment padding reads as zero.
            for (Int32 i = 0; i < measure.used; i++)
                Marshal.WriteByte(block.start, i, 0);
            layout(block);
            return handle;
        }

        private IntPtr Reserve(Int32 size)
        {
            // Offsets are rounded up to 8: with 13 bytes used, (13 + 7) & ~7 gives 16, and the
            // next part starts there.
            Int32 offset = (this.used + 7) & ~7;
            this.used = offset + size;
            return this.start + offset;
        }

        /// <summary>
        /// The top structure goes first, at the start of the block, where the caller reads it.
        /// </summary>
        internal void Top<T>(Func<T> build) where T : struct
        {
            // Space is reserved before build runs, so the top structure takes offset 0 and
            // anything build puts goes after it.
            IntPtr at = Reserve(Marshal.SizeOf<T>());
            Write(at, build());
        }

        internal IntPtr Put<T>(T value) where T : struct
        {
            IntPtr at = Reserve(Marshal.SizeOf<T>());
            Write(at, value);
            return at;
        }

        internal IntPtr PutArray<T>(IList<T> items) where T : struct
        {
            Int32 size = Marshal.SizeOf<T>();
            // An empty list reserves no bytes but still returns an aligned pointer into the block.
            IntPtr at = Reserve(size * items.Count);
            for (Int32 i = 0; i < items.Count; i++)
                Write(at + i * size, items[i]);
            return at;
        }

        internal IntPtr PutBytes(Byte[] data)
        {
            // In the measuring pass, only the size is counted.
            IntPtr at = Reserve(data.Length);
            if (Writing)
                Marshal.Copy(data, 0, at, data.Length);
            return at;
        }

        internal IntPtr PutString(String value, Boolean unicode)
        {
            // A terminator is appended before encoding: two zero bytes for UTF-16 and one for
            // ASCII.
            return PutBytes(unicode ? Encoding.Unicode.GetBytes(value + "\0") : Encoding.ASCII.GetBytes(value + "\0"));
        }

        internal CRYPTOAPI_BLOB Blob(Byte[] data)
        {
            return new CRYPTOAPI_BLOB { cbData = (UInt32)data.Length, pbData = PutBytes(data) };
        }

        /// <summary>
        /// Writes a structure field by field at its marshalled offsets; its strings go into the
        /// block (LPWStr fields as UTF-16, the others as ANSI).
        /// </summary>
        private void Write(IntPtr at, Object value)
        {
            Type type = value.GetType();
            foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                // Each public field is placed at its Marshal.OffsetOf position, so the order
                // fields are visited in decides only where their strings go, not where the fields
                // land.
                IntPtr to = at + Marshal.OffsetOf(type, field.Name).ToInt32();
                Object fieldValue = field.GetValue(value);
                if (field.FieldType == typeof(String))
                {
                    // The field's MarshalAs attribute picks the string encoding; a null string is
                    // written as a zero pointer and takes no space.
                    Boolean unicode = field.GetCustomAttribute<MarshalAsAttribute>().Value == UnmanagedType.LPWStr;
                    IntPtr text = fieldValue == null ? IntPtr.Zero : PutString((String)fieldValue, unicode);
                    if (Writing)
                        Marshal.WriteIntPtr(to, text);
                }
                else if (fieldValue is IntPtr pointer)
                {
                    if (Writing)
                        Marshal.WriteIntPtr(to, pointer);
                }
                else if (fieldValue is UInt32 || fieldValue is Int32)
                {
                    if (Writing)
                        Marshal.WriteInt32(to, fieldValue is UInt32 u ? unchecked((Int32)u) : (Int32)fieldValue);
                }
                else
                {
                    // Any other field type is treated as a nested structure and written at its own
                    // offset by the same rules.
                    Write(to, fieldValue);
                }
            }
        }
    }
}
