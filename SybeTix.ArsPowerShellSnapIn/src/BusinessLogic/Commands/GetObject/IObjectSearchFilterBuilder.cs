/*
 * Declares deriving a single object-search LdapFilter directly from an IParameterCollection.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject
{
    using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;

    public interface IObjectSearchFilterBuilder
    {
        LdapFilter GetLdapFilter(IParameterCollection parameters);
    }
}
