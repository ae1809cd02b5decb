/*
 * Builds a group search on top of GetObjectCommand. The parameters get Type set to group. Four
 * group preferences (dynamic, empty, scope, type) and four membership filters are then ANDed into
 * one LDAP filter. GroupConditions supplies the sAMAccountName condition. After construction the
 * class only forwards BeginProcessing and ProcessRecord to the inner command, which does all
 * search and output work.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands
{
    using Filtering;
    using Internal;
    using Parameters;

    public class GetGroupCommand
    {
        private readonly GetObjectCommand _innerCommand;

        public GetGroupCommand(IEnvironment environment, IParameterCollection inputParameters)
        {
            var parameters = new ParameterCollection(inputParameters);
            parameters.Set(ParameterId.Type, "group");

            var groupFilteringPreferences = new GroupFilteringPreferences(parameters);
            var customFiltersFactory = new CustomFiltersFactory(environment.Directory);
            var membershipPreferences = new MembershipPreferences(
                environment.ObjectCacheBuilder,
                environment.ClassFactory,
                environment.DNResolver,
                parameters);

            // MembershipFilters combines the preferences built from the same parameters with the
            // membership filters that CustomFiltersFactory obtains from environment.Directory.
            var membershipFilters = new MembershipFilters(membershipPreferences, customFiltersFactory.GetMembershipFilters());

            // The group preferences return LdapFilter.Empty for any unset parameter, so only the
            // options the caller supplied narrow the AND.
            var ldapFilter = LdapFilter.And(
                groupFilteringPreferences.DynamicGroupLdapFilter,
                groupFilteringPreferences.EmptyGroupLdapFilter,
                groupFilteringPreferences.GroupScopeLdapFilter,
                groupFilteringPreferences.GroupTypeLdapFilter,
                membershipFilters.ContainsMemberFilter,
                membershipFilters.ContainsIndirectMemberFilter,
                membershipFilters.NotContainsMemberFilter,
                membershipFilters.NotContainsIndirectMemberFilter);

            _innerCommand = GetObjectCommand.Create(
                environment,
                parameters,
                GroupConditions.GetConditions(parameters),
                ClientSideFilter.Empty,
                ldapFilter);
        }

        public void BeginProcessing()
        {
            _innerCommand.BeginProcessing();
        }

        public void ProcessRecord(IParameterCollection record)
        {
            _innerCommand.ProcessRecord(record);
        }
    }
}
