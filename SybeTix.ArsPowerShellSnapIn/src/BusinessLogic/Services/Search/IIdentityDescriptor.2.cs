/*
 * An identity target, given as an object DN together with an LdapFilter.
 */
using SybeTix.ArsPowerShellSnapIn.Data;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.Search
{
    public interface IIdentityDescriptor
    {
        string ObjectDN { get; }
        LdapFilter Filter { get; }
    }
}
