/*
 * Derives each piece a proxy address command needs from the same parameter collection: the current
 * changes object, an address to add, replace patterns, a remove pattern, and both a client-side
 * filter and an LDAP filter.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory
{
    public interface IProxyAddressConfigService
    {
        IProxyAddressChanges GetCurrentProxyAddresses(IParameterCollection parameters);
        IProxyAddress GetAddressToAdd(IParameterCollection parameters);
        ReplacePatterns GetReplacePatterns(IParameterCollection parameters);
        string GetRemovePattern(IParameterCollection parameters);

        IClientSideFilter GetClientSideFilter(IParameterCollection parameters);
        LdapFilter GetLdapFilter(IParameterCollection parameters);
    }
}
