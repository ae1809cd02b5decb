/*
 * A certificate policy: its OID and an array of qualifiers.
 */
using System.Security.Cryptography;

namespace SybeTix.ArsPowerShellSnapIn.Interop
{
    public interface IPolicyInfo
    {
        Oid PolicyOid { get; }
        IQualifierInfo[] Qualifiers { get; }
    }
}
