/*
 * Turns an IInactiveAccountsConfig into one LdapFilter.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory
{
    public interface IInactiveAccountsFilterBuilder
    {
        LdapFilter GetFilter(IInactiveAccountsConfig config);
    }
}
