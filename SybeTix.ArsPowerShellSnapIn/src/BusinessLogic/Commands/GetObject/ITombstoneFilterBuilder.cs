/*
 * Declares producing the tombstone LdapFilter from an IParameterCollection.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject
{
    using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;

    public interface ITombstoneFilterBuilder
    {
        LdapFilter GetLdapFilter(IParameterCollection parameters);
    }
}
