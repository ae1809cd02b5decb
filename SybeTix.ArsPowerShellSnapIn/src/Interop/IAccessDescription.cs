/*
 * An access description: a method OID paired with a location given as an alternative name.
 */
using System.Security.Cryptography;

namespace SybeTix.ArsPowerShellSnapIn.Interop
{
    public interface IAccessDescription
    {
        Oid AccessMethod { get; }
        IAlternativeName AccessLocation { get; }
    }
}
