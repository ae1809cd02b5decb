/*
 * Holds four independent group-related LdapFilter parts that IGroupFiltersBuilder later reduces to
 * one filter.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject
{
    public interface IGroupFilters
    {
        LdapFilter EmptyGroupLdapFilter { get; }
        LdapFilter DynamicGroupLdapFilter { get; }
        LdapFilter GroupTypeLdapFilter { get; }
        LdapFilter GroupScopeLdapFilter { get; }
    }
}
