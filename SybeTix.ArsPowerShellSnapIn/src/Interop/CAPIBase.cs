/*
 * Mirrors the native CryptoAPI decode structures so managed code can read the buffer that
 * CAPI.DecodeObject fills. Fields follow the native order, by sequential layout or by explicit
 * offsets for the general-name union. Each array is a count beside a pointer to that many
 * structures of the next level down, and readers step through it with Marshal.PtrToStructure and
 * Marshal.SizeOf. Every IntPtr points into the decoded buffer, so it is read only while that
 * buffer's handle is open.
 */
using System;
using System.Runtime.InteropServices;

namespace SybeTix.ArsPowerShellSnapIn.Interop
{
    /// <summary>
    /// CryptoAPI constants and the decoded structures the extension wrappers read with
    /// Marshal.PtrToStructure; CAPI.DecodeObject lays them out in unmanaged memory.
    /// </summary>
    internal static class CAPIBase
    {
        /// <summary>
        /// Only the X.509 ASN.1 encoding type is declared, and it is the one used to decode.
        /// </summary>
        internal const UInt32 X509_ASN_ENCODING = 0x00000001;
        internal const String szOID_CRL_DIST_POINTS = "2.5.29.31";
        internal const String szOID_CRL_REASON_CODE = "2.5.29.21";

        /// <summary>
        /// A counted buffer: pbData points at cbData bytes inside the decoded memory, which
        /// BlobBytes copies out before the handle is freed.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct CRYPTOAPI_BLOB
        {
            public UInt32 cbData;
            public IntPtr pbData;
        }

        /// <summary>
        /// The same layout as CRYPTOAPI_BLOB plus cUnusedBits, the padding bits in the last byte,
        /// so a bit string of n bits takes ceil(n/8) bytes: 9 bits take 2 bytes with 7 unused.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct CRYPT_BIT_BLOB
        {
            public UInt32 cbData;
            public IntPtr pbData;
            public UInt32 cUnusedBits;
        }

        /// <summary>
        /// pszObjId is copied into a managed String when the struct is read, so it outlives the
        /// buffer, while Value is still the encoded inner value that DecodeAlternativeNameEntry
        /// parses.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct CERT_OTHER_NAME
        {
            [MarshalAs(UnmanagedType.LPStr)] public String pszObjId;
            public CRYPTOAPI_BLOB Value;
        }

        /// <summary>
        /// The union of a general name: a pointer (other name, e-mail, DNS, URL, registered id)
        /// or a blob (directory name, IP address).
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        internal struct CERT_ALT_NAME_ENTRY_UNION
        {
            /// <summary>
            /// All members start at offset 0, so the union is as large as its largest member, the
            /// blob; only the member that dwAltNameChoice selects is meaningful, and reading
            /// another one reinterprets the same bytes.
            /// </summary>
            [FieldOffset(0)] public IntPtr pOtherName;
            [FieldOffset(0)] public IntPtr pwszName;
            [FieldOffset(0)] public IntPtr pszRegisteredID;
            [FieldOffset(0)] public CRYPTOAPI_BLOB Blob;
        }

        [StructLayout(LayoutKind.Sequential)]
        internal struct CERT_ALT_NAME_ENTRY
        {
            /// <summary>
            /// X509Utils casts this number to AltNameType to choose which union member to read.
            /// </summary>
            public UInt32 dwAltNameChoice;
            public CERT_ALT_NAME_ENTRY_UNION Value;
        }

        [StructLayout(LayoutKind.Sequential)]
        internal struct CERT_ALT_NAME_INFO
        {
            /// <summary>
            /// cAltEntry entries lie back to back at rgAltEntry, each
            /// Marshal.SizeOf&lt;CERT_ALT_NAME_ENTRY&gt;() bytes apart; a count of 0 gives an empty
            /// result.
            /// </summary>
            public UInt32 cAltEntry;
            public IntPtr rgAltEntry;
        }

        [StructLayout(LayoutKind.Sequential)]
        internal struct CERT_POLICY_QUALIFIER_INFO
        {
            [MarshalAs(UnmanagedType.LPStr)] public String pszPolicyQualifierId;
            public CRYPTOAPI_BLOB Qualifier;
        }

        [StructLayout(LayoutKind.Sequential)]
        internal struct CERT_POLICY_INFO
        {
            [MarshalAs(UnmanagedType.LPStr)] public String pszPolicyIdentifier;
            /// <summary>
            /// cPolicyQualifier CERT_POLICY_QUALIFIER_INFO structures follow one another at
            /// rgPolicyQualifier.
            /// </summary>
            public UInt32 cPolicyQualifier;
            public IntPtr rgPolicyQualifier;
        }

        [StructLayout(LayoutKind.Sequential)]
        internal struct CERT_POLICIES_INFO
        {
            public UInt32 cPolicyInfo;
            public IntPtr rgPolicyInfo;
        }

        /// <summary>
        /// pNoticeReference stays null: the notice reference is not decoded, only the text.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct CERT_POLICY_QUALIFIER_USER_NOTICE
        {
            public IntPtr pNoticeReference;
            [MarshalAs(UnmanagedType.LPWStr)] public String pszDisplayText;
        }

        [StructLayout(LayoutKind.Sequential)]
        internal struct CERT_GENERAL_SUBTREE
        {
            /// <summary>
            /// Base is embedded by value, so its union sets the size of every subtree element that
            /// rgPermittedSubtree and rgExcludedSubtree are stepped by.
            /// </summary>
            public CERT_ALT_NAME_ENTRY Base;
            public UInt32 dwMinimum;
            /// <summary>
            /// fMaximum is a Win32 BOOL held as a 4-byte Int32; when it is nonzero, dwMaximum holds
            /// a value.
            /// </summary>
            public Int32 fMaximum;
            public UInt32 dwMaximum;
        }

        [StructLayout(LayoutKind.Sequential)]
        internal struct CERT_NAME_CONSTRAINTS_INFO
        {
            /// <summary>
            /// Permitted and excluded subtrees are counted separately, and either count can be 0.
            /// </summary>
            public UInt32 cPermittedSubtree;
            public IntPtr rgPermittedSubtree;
            public UInt32 cExcludedSubtree;
            public IntPtr rgExcludedSubtree;
        }

        /// <summary>
        /// dwDistPointNameChoice: 0 none, 1 full name, 2 name relative to the issuer (whose
        /// encoding is not kept, so FullName stays empty).
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct CRL_DIST_POINT_NAME
        {
            public UInt32 dwDistPointNameChoice;
            public CERT_ALT_NAME_INFO FullName;
        }

        [StructLayout(LayoutKind.Sequential)]
        internal struct CRL_DIST_POINT
        {
            public CRL_DIST_POINT_NAME DistPointName;
            /// <summary>
            /// ReasonFlags and CRLIssuer are embedded by value, so rgDistPoint is stepped by the
            /// full Marshal.SizeOf&lt;CRL_DIST_POINT&gt;().
            /// </summary>
            public CRYPT_BIT_BLOB ReasonFlags;
            public CERT_ALT_NAME_INFO CRLIssuer;
        }

        [StructLayout(LayoutKind.Sequential)]
        internal struct CRL_DIST_POINTS_INFO
        {
            public UInt32 cDistPoint;
            public IntPtr rgDistPoint;
        }

        [StructLayout(LayoutKind.Sequential)]
        internal struct CERT_TEMPLATE_EXT
        {
            [MarshalAs(UnmanagedType.LPStr)] public String pszObjId;
            public UInt32 dwMajorVersion;
            /// <summary>
            /// fMinorVersion is a BOOL like fMaximum: nonzero means dwMinorVersion holds a value.
            /// </summary>
            public Int32 fMinorVersion;
            public UInt32 dwMinorVersion;
        }

        [StructLayout(LayoutKind.Sequential)]
        internal struct CERT_ACCESS_DESCRIPTION
        {
            [MarshalAs(UnmanagedType.LPStr)] public String pszAccessMethod;
            /// <summary>
            /// AccessLocation is one general name embedded by value, read the same way as an
            /// alternative-name entry.
            /// </summary>
            public CERT_ALT_NAME_ENTRY AccessLocation;
        }

        [StructLayout(LayoutKind.Sequential)]
        internal struct CERT_AUTHORITY_INFO_ACCESS
        {
            public UInt32 cAccDescr;
            public IntPtr rgAccDescr;
        }
    }
}
