/*
 * Resolves an object identity to a DN string, optionally given an object class.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
    public interface IIdentityDNResolver
    {
        string GetDN(IObjectIdentity identity);
        string GetDN(IObjectIdentity identity, string objectClass);
    }
}
