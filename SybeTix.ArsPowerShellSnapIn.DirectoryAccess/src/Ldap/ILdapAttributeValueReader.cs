/*
 * Turns one protocol-level DirectoryAttribute into a plain object array.
 */
using System.DirectoryServices.Protocols;

namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess.Ldap
{
    public interface ILdapAttributeValueReader
    {
        object[] GetValues(DirectoryAttribute attribute);
    }
}
