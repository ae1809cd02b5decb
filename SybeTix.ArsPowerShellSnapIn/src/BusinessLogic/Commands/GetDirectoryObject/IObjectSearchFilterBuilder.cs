/*
 * Produces an LdapFilter object from the parameter collection.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetDirectoryObject
{
    public interface IObjectSearchFilterBuilder
    {
        LdapFilter GetLdapFilter(IParameterCollection parameters);
    }
}
