/*
 * Attribute syntax names as string constants, plus arrays that group syntaxes sharing a value kind
 * so a caller can test membership, for example whether a syntax holds octet strings.
 */
namespace SybeTix.ArsPowerShellSnapIn
{
    public static class SyntaxNames
    {
        public const string AccessPointDN = "AccessPointDN";
        public const string Boolean = "Boolean";
        public const string CaseExactString = "CaseExactString";
        public const string CaseIgnoreString = "CaseIgnoreString";
        public const string DirectoryString = "DirectoryString";
        public const string DN = "DN";
        public const string DNWithBinary = "DNWithBinary";
        public const string DNWithString = "DNWithString";
        public const string Enumeration = "Enumeration";
        public const string GeneralizedTime = "GeneralizedTime";
        public const string IA5String = "IA5String";
        public const string Integer = "Integer";
        public const string Interval = "Interval";
        /// <summary>
        /// The value is INTEGER8, not the field name, so compare against the constant rather than
        /// the text LargeInteger.
        /// </summary>
        public const string LargeInteger = "INTEGER8";
        public const string NTSecurityDescriptor = "NTSecurityDescriptor";
        public const string NumericString = "NumericString";
        public const string OctetString = "OctetString";
        public const string OID = "OID";
        public const string ORName = "ORName";
        public const string PresentationAddress = "PresentationAddress";
        public const string ReplicaLink = "ReplicaLink";
        public const string Sid = "Sid";
        public const string UTCTime = "UTCTime";

        /// <summary>
        /// No syntax appears in more than one group, and AccessPointDN, Boolean, DNWithBinary,
        /// DNWithString, ORName and ReplicaLink appear in none, so a lookup across all groups finds
        /// nothing for them.
        /// </summary>
        public static readonly string[] OctetStringSyntaxes =
        {
            OctetString,
            Sid,
            NTSecurityDescriptor,
        };

        public static readonly string[] StringSyntaxes =
        {
            CaseExactString,
            CaseIgnoreString,
            DirectoryString,
            DN,
            IA5String,
            NumericString,
            OID,
            PresentationAddress,
        };

        public static readonly string[] Int32Syntaxes =
        {
            Enumeration,
            Integer,
        };
        /// <summary>
        /// Interval sits with INTEGER8 in the large-integer group, while Enumeration and Integer
        /// above form the 32-bit group.
        /// </summary>
        public static readonly string[] LargeIntegerSyntaxes =
        {
            LargeInteger,
            Interval,
        };

        public static readonly string[] DateSyntaxes =
        {
            UTCTime,
            GeneralizedTime,
        };
    }
}
