/*
 * Attribute value types numbered 0 to 11 in declaration order; the last three members take
 * explicit values 25, 27 and 28.
 */
using System;

namespace SybeTixServer
{
    public enum AttributeADsType
    {
        Unspecified,
        DNString,
        CaseExactString,
        CaseIgnoreString,
        PrintableString,
        NumericString,
        Boolean,
        Integer,
        OctetString,
        UtcTime,
        LargeInteger,
        ProviderSpecific,
        NTSecurityDescriptor = 25,
        DNWithBinary = 27,
        DNWithString = 28
    }
}
