/*
 * Describes an identity to search for, as an object DN and an LDAP filter.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Ldap;
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.Search
{
    public interface IIdentityDescriptor
    {
        string ObjectDN { get; }
        LdapFilter Filter { get; }
    }
}
