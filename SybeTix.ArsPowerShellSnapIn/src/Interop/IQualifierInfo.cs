/*
 * A policy qualifier, given as an OID with a string value.
 */
using System.Security.Cryptography;

namespace SybeTix.ArsPowerShellSnapIn.Interop
{
    public interface IQualifierInfo
    {
        Oid QualifierOid { get; }
        string QualifierValue { get; }
    }
}
