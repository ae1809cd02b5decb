using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.Internal;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Filtering;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Ldap;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.Search;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetDirectoryObject
{
    /// <summary>
    /// Provides ability to build <see cref="IDirectoryObjectSearcher"/> configuration based on user parameters.
    /// </summary>
    /// <remarks>
    /// Thread-safety: no thread-safety guarantee.
    /// </remarks>
    internal class DirectorySearchConfigBuilder : IDirectorySearchConfigBuilder
    {
        private readonly ISearchPreferencesBuilder searchPreferencesBuilder;

        private readonly IOutputAttributesBuilder attributesBuilder;

        private readonly IIdentityDescriptorBuilder identityDescriptorBuilder;

        private readonly IObjectSearchFilterBuilder searchFilterBuilder;

        private readonly ISearchConditionsBuilder conditionsBuilder;

        private readonly ITypeDescriptorBuilder typeDescriptorBuilder;

        private readonly IMembershipPreferencesBuilder membershipPreferencesBuilder;

        private readonly IMembershipFiltersBuilder membershipFiltersBuilder;

        private readonly ILdapFilterOperations filterOperations;

        private readonly IClientFilterFactory clientFilterFactory;

        /// <summary>
        /// Initializes a new instance of the <see cref="DirectorySearchConfigBuilder"/> class.
        /// </summary>
        /// <param name="searchPreferencesBuilder">Provides ability to build basic directory search preferences object.</param>
        /// <param name="attributesBuilder">Provides ability to build output attributes configuration for search process.</param>
        /// <param name="identityDescriptorBuilder">Provides ability to build target identity descriptor.</param>
        /// <param name="searchFilterBuilder">Provides ability to build object search filter.</param>
        /// <param name="conditionsBuilder">Provides ability to build search conditions.</param>
        /// <param name="typeDescriptorBuilder">Provides ability to build object type descriptor.</param>
        /// <param name="membershipPreferencesBuilder">Provides ability to build object membership preferences.</param>
        /// <param name="membershipFiltersBuilder">Provides ability to build object membership filters.</param>
        /// <param name="filterOperations">Provides ability to join/evaluate LDAP filters.</param>
        /// <param name="clientFilterFactory">Provides ability to build client-side filter.</param>
        public DirectorySearchConfigBuilder(ISearchPreferencesBuilder searchPreferencesBuilder, IOutputAttributesBuilder attributesBuilder, IIdentityDescriptorBuilder identityDescriptorBuilder, IObjectSearchFilterBuilder searchFilterBuilder, ISearchConditionsBuilder conditionsBuilder, ITypeDescriptorBuilder typeDescriptorBuilder, IMembershipPreferencesBuilder membershipPreferencesBuilder, IMembershipFiltersBuilder membershipFiltersBuilder, ILdapFilterOperations filterOperations, IClientFilterFactory clientFilterFactory)
        {
            this.searchPreferencesBuilder = searchPreferencesBuilder;
            this.attributesBuilder = attributesBuilder;
            this.identityDescriptorBuilder = identityDescriptorBuilder;
            this.searchFilterBuilder = searchFilterBuilder;
            this.conditionsBuilder = conditionsBuilder;
            this.typeDescriptorBuilder = typeDescriptorBuilder;
            this.membershipPreferencesBuilder = membershipPreferencesBuilder;
            this.membershipFiltersBuilder = membershipFiltersBuilder;
            this.filterOperations = filterOperations;
            this.clientFilterFactory = clientFilterFactory;
        }

        /// <summary>
        /// Builds search configuration based on parameters.
        /// </summary>
        /// <param name="parameters">Parameters to be used for configuration.</param>
        /// <returns>Search configuration based on parameters.</returns>
        IDirectorySearchConfig IDirectorySearchConfigBuilder.CreateConfig(IParameterCollection parameters)
        {
            // Generic preferences come first because the identity descriptor needs the object type
            // they carry.
            ISearchPreferences searchPreferences = this.searchPreferencesBuilder.CreateGenericPreferences(parameters);
            IIdentityDescriptor identityDescriptor = this.identityDescriptorBuilder.CreateIdentityDescriptor(searchPreferences.Type, parameters);

            // Preferences are rebuilt with the identity descriptor. Every step below uses this
            // refined instance, so moving one of them above this line would make it use the
            // generic preferences instead.
            searchPreferences = this.searchPreferencesBuilder.CreateObjectSearchPreferences(searchPreferences, identityDescriptor);

            // Conditions feed both the client-side filter and the output attributes.
            IConditions conditions = this.conditionsBuilder.CreateConditions(parameters);
            // The client-side filter uses the wildcard mode from the refined preferences.
            IClientSideFilter clientSideFilter = this.clientFilterFactory.CreateFilterForConditions(conditions, searchPreferences.WildcardMode);
            ITypeDescriptor typeDescriptor = this.typeDescriptorBuilder.CreateTypeDescriptor(searchPreferences);
            // Output attributes depend on the type descriptor and the conditions, so they are
            // built after both.
            IOutputAttributes attributes = this.attributesBuilder.CreateOutputAttributes(searchPreferences, typeDescriptor, conditions, parameters);
            IMembershipPreferences membershipPreferences = this.membershipPreferencesBuilder.CreateMembershipPreferences(parameters);
            // Membership filters need the membership preferences built on the line above.
            IMembershipFilters membershipFilters = this.membershipFiltersBuilder.CreateMembershipFilters(membershipPreferences);
            // The lookup filter is built straight from the parameters, independent of the
            // preferences.
            LdapFilter lookupSearchFilter = this.searchFilterBuilder.GetLdapFilter(parameters);

            // Every part is joined with AND, so a result must satisfy the lookup filter, the
            // identity, the type and each membership criterion at once. Criteria that were not
            // supplied come from the builders as LdapFilter.Empty.
            var searchLdapFilter = this.filterOperations.And(
                lookupSearchFilter, 

                identityDescriptor.Filter,
                typeDescriptor.Filter, 
                
                membershipFilters.ContainsIndirectMemberFilter,
                membershipFilters.ContainsMemberFilter,
                membershipFilters.IndirectMemberOfFilter,
                membershipFilters.MemberOfFilter,
                membershipFilters.NotContainsIndirectMemberFilter,
                membershipFilters.NotContainsMemberFilter,
                membershipFilters.NotIndirectMemberOfFilter,
                membershipFilters.NotMemberOfFilter);

            // The joined filter is evaluated to text once here; the config holds only that text.
            return new DirectorySearchConfig(searchPreferences, attributes, clientSideFilter, this.filterOperations.Eval(searchLdapFilter));
        }
    }
}
