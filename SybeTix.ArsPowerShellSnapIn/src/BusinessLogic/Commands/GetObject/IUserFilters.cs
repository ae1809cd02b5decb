/*
 * Holds the user filter parts built by IUserFiltersBuilder: six LdapFilter values, plus an
 * IClientSideFilter for lockout that pairs with AccountLockoutLdapFilter. Unlike the other filter
 * builders, IUserFiltersBuilder declares no method that combines these parts.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject
{
    using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering;

    public interface IUserFilters
    {
        LdapFilter AccountLockoutLdapFilter { get; }
        IClientSideFilter AccountLockoutClientFilter { get; }
        LdapFilter AccountDisabledLdapFilter { get; }
        LdapFilter ManagerLdapFilter { get; }
        LdapFilter AccountExpirationLdapFilter { get; }
        LdapFilter PasswordExpirationLdapFilter { get; }
        LdapFilter InactiveAccountFilter { get; }
    }
}
