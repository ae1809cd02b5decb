/*
 * Turns command parameters into a search configuration and derives narrower configurations from an
 * existing one. CreateConfig must run in order: generic preferences supply the object class for
 * identity resolution, the identity descriptor then refines the preferences, and the refined
 * preferences drive the type descriptor, output attributes and wildcard handling. Two filters come
 * out of it: a client-side filter combined from conditions, account lockout and proxy addresses,
 * and a combined LDAP filter stored only as its evaluated string. The other three methods copy a
 * config, changing only the preferences or appending one LDAP filter.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Filtering;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Ldap;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.Search;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject
{
	/// <summary>
	/// The implementation of the <see cref="IDirectorySearchConfigBuilder"/>
	/// </summary>
	internal class DirectorySearchConfigBuilder : IDirectorySearchConfigBuilder
	{
		/// <summary>
		/// The service for building search preferences
		/// </summary>
		private readonly ISearchPreferencesBuilder searchPreferencesBuilder;

		/// <summary>
		/// The service for building output attributes
		/// </summary>
		private readonly IOutputAttributesBuilder attributesBuilder;

		/// <summary>
		/// The service for building target identity descriptor
		/// </summary>
		private readonly IIdentityDescriptorBuilder identityDescriptorBuilder;

		/// <summary>
		/// The service for building a search filter
		/// </summary>
		private readonly IObjectSearchFilterBuilder searchFilterBuilder;

		/// <summary>
		/// The service for building a search conditions
		/// </summary>
		private readonly ISearchConditionsBuilder conditionsBuilder;

		/// <summary>
		/// The service for building a type descriptor
		/// </summary>
		private readonly ITypeDescriptorBuilder typeDescriptorBuilder;

		/// <summary>
		/// The service for building a membership search preferences
		/// </summary>
		private readonly IMembershipPreferencesBuilder membershipPreferencesBuilder;

		/// <summary>
		/// The service for building a framework for performing server-side membership search
		/// </summary>
		private readonly IMembershipFiltersBuilder membershipFiltersBuilder;

        /// <summary>
        /// Factory instance for LDAP filter operations
        /// </summary>
        private readonly ILdapFilterOperations filterOperations;

	    /// <summary>
	    /// Combines the client-side filters in CreateConfig: it builds one from the conditions and
	    /// joins the parts with And.
	    /// </summary>
	    private readonly IClientFilterFactory clientFilterFactory;

	    /// <summary>
	    /// Each builder below reads the command parameters in CreateConfig and contributes LDAP
	    /// pieces, client-side pieces or both to the combined filters; proxyAddressesConfig
	    /// supplies one of each.
	    /// </summary>
	    private readonly IUserFiltersBuilder userFiltersBuilder;
	    private readonly IComputerFiltersBuilder computerFiltersBuilder;
	    private readonly IGroupFiltersBuilder groupFiltersBuilder;
	    private readonly IATLinkFiltersBuilder atLinkFiltersBuilder;
	    private readonly ITombstoneFilterBuilder tombstoneFilterBuilder;
	    private readonly IInactiveAccountsConfigBuilder inactiveAccountsConfigBuilder;
	    private readonly IInactiveAccountsFilterBuilder inactiveAccountsFilterBuilder;
	    private readonly IProxyAddressConfigService proxyAddressesConfig;

		/// <summary>
		/// Initializes a new instance of the <see cref="DirectorySearchConfigBuilder"/> class.
		/// </summary>
        public DirectorySearchConfigBuilder(ISearchPreferencesBuilder searchPreferencesBuilder, 
            IOutputAttributesBuilder attributesBuilder,
            IIdentityDescriptorBuilder identityDescriptorBuilder,
            IObjectSearchFilterBuilder searchFilterBuilder,
            ISearchConditionsBuilder conditionsBuilder,
            ITypeDescriptorBuilder typeDescriptorBuilder,
            IMembershipPreferencesBuilder membershipPreferencesBuilder,
            IMembershipFiltersBuilder membershipFiltersBuilder,
            ILdapFilterOperations filterOperations,
            IClientFilterFactory clientFilterFactory, 
            IUserFiltersBuilder userFiltersBuilder,
            IComputerFiltersBuilder computerFiltersBuilder, 
            IGroupFiltersBuilder groupFiltersBuilder, 
            IATLinkFiltersBuilder atLinkFiltersBuilder,
            ITombstoneFilterBuilder tombstoneFilterBuilder,
            IInactiveAccountsConfigBuilder inactiveAccountsConfigBuilder,
            IInactiveAccountsFilterBuilder inactiveAccountsFilterBuilder, 
            IProxyAddressConfigService proxyAddressesConfig)
		{
			// No argument is checked here, so a null service only fails when a method first calls
			// it.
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
		    this.userFiltersBuilder = userFiltersBuilder;
		    this.computerFiltersBuilder = computerFiltersBuilder;
		    this.groupFiltersBuilder = groupFiltersBuilder;
		    this.atLinkFiltersBuilder = atLinkFiltersBuilder;
		    this.tombstoneFilterBuilder = tombstoneFilterBuilder;
		    this.inactiveAccountsConfigBuilder = inactiveAccountsConfigBuilder;
		    this.inactiveAccountsFilterBuilder = inactiveAccountsFilterBuilder;
		    this.proxyAddressesConfig = proxyAddressesConfig;
		}

		/// <summary>
		/// Creates a search config
		/// </summary>
		/// <param name="parameters">The command parameters</param>
		/// <returns></returns>
		IDirectorySearchConfig IDirectorySearchConfigBuilder.CreateConfig(IParameterCollection parameters)
		{
			// Generic preferences come first because identity resolution needs their Type as the
			// object class.
			var searchPreferences = searchPreferencesBuilder.CreateGenericPreferences(parameters);
		    var identityDescriptor = identityDescriptorBuilder.CreateIdentityDescriptor(searchPreferences.Type, parameters);
			// From here on every step uses these refined preferences, so their WildcardMode, Type
			// and other settings shape the filters and attributes, not the generic ones.
			searchPreferences = searchPreferencesBuilder.CreateObjectSearchPreferences(searchPreferences, identityDescriptor);

            // The conditions are used three ways: as a client-side filter, as an LDAP filter
            // piece, and as input to the output attributes.
            IConditions conditions = conditionsBuilder.CreateConditions(parameters);
		    // The user filters feed both filters: the lockout part goes into the client-side And,
		    // and the disabled, expiration, lockout, manager and password pieces go into the LDAP
		    // And.
		    IUserFilters userFilters = userFiltersBuilder.Create(parameters);
            IComputerFilters computerFilters = computerFiltersBuilder.CreateFilters(parameters);
		    // The computer, group and link builders work in two steps: read the parameters into a
		    // filter set, then reduce that set to one LdapFilter.
		    LdapFilter computerLdapFilter = computerFiltersBuilder.GetLdapFilter(computerFilters);

		    IGroupFilters groupFilters = groupFiltersBuilder.CreateFilters(parameters);
		    LdapFilter groupLdapFilter = groupFiltersBuilder.GetLdapFilter(groupFilters);

		    IATLinkFilters atLinkFilters = atLinkFiltersBuilder.CreateFilters(parameters);
		    LdapFilter atLinkFilter = atLinkFiltersBuilder.GetLdapFilter(atLinkFilters);

		    // The wildcard mode must match the one used for the LDAP form of the same conditions
		    // below, so both filters treat patterns alike.
		    IClientSideFilter conditionsFilter = clientFilterFactory.CreateFilterForConditions(conditions, searchPreferences.WildcardMode); 
            // This And becomes the config's ClientFilter; the base, ASQ and AddFilter variants
            // pass it on unchanged.
            IClientSideFilter searchFilter = clientFilterFactory.And(new[] {
                conditionsFilter, 
                userFilters.AccountLockoutClientFilter,
				proxyAddressesConfig.GetClientSideFilter(parameters) });
            
            // Built from the refined preferences, so the object class chosen there decides the
            // type filter.
            ITypeDescriptor typeDescriptor = typeDescriptorBuilder.CreateTypeDescriptor(searchPreferences);
			IOutputAttributes attributes = attributesBuilder.CreateOutputAttributes(searchPreferences, typeDescriptor, conditions, parameters);

		    // The membership parameters expand into eight filters: direct and indirect, member and
		    // memberOf, each with a negated form.
		    IMembershipPreferences memberOfParameters = membershipPreferencesBuilder.CreateMembershipPreferences(parameters);
		    IMembershipFilters memberOfFilters = membershipFiltersBuilder.CreateMembershipFilters(memberOfParameters);
		    LdapFilter filter = this.searchFilterBuilder.GetLdapFilter(parameters);

		    // Inactive-account parameters first become a config, which is then turned into a
		    // single filter.
		    IInactiveAccountsConfig inactiveAccountsConfig = inactiveAccountsConfigBuilder.GetConfig(parameters);
		    LdapFilter inactiveFilter = inactiveAccountsFilterBuilder.GetFilter(inactiveAccountsConfig);
            // All sub-filters go into one And, including empty ones: the identity filter is
            // LdapFilter.Empty whenever the identity resolved to a DN or was not given.
            LdapFilter ldapFilter = this.filterOperations.And(new[] {
                filter,
                identityDescriptor.Filter,
                typeDescriptor.Filter,
                memberOfFilters.ContainsIndirectMemberFilter,
                memberOfFilters.ContainsMemberFilter,
                memberOfFilters.IndirectMemberOfFilter,
                memberOfFilters.MemberOfFilter,
                memberOfFilters.NotContainsIndirectMemberFilter,
                memberOfFilters.NotContainsMemberFilter,
                memberOfFilters.NotIndirectMemberOfFilter,
                memberOfFilters.NotMemberOfFilter,
                conditions.GetFilter(searchPreferences.WildcardMode),
                userFilters.AccountDisabledLdapFilter,
                userFilters.AccountExpirationLdapFilter,
                userFilters.AccountLockoutLdapFilter,
                userFilters.ManagerLdapFilter,
                userFilters.PasswordExpirationLdapFilter,
		        groupLdapFilter,
		        computerLdapFilter,
                atLinkFilter,
		        tombstoneFilterBuilder.GetLdapFilter(parameters),
                inactiveFilter,
				proxyAddressesConfig.GetLdapFilter(parameters) }
			);

			// Eval turns the combined filter into the string that DirectoryObjectSearcher later
			// assigns to the searcher's Filter.
			var config = new DirectorySearchConfig(searchPreferences, attributes, searchFilter, this.filterOperations.Eval(ldapFilter));
			return config;
		}

		/// <summary>
		/// Creates a search config
		/// </summary>
		/// <param name="initialConfig">The original config.</param>
		/// <param name="objectDN">The object DN.</param>
		IDirectorySearchConfig IDirectorySearchConfigBuilder.CreateBaseSearchConfig(IDirectorySearchConfig initialConfig, string objectDN)
		{
			// The wrapper limits the search to objectDN alone with base scope, zero page size and
			// size limit, and no attribute-scoped query; all other settings come from the original
			// preferences. Attributes, client filter and LDAP filter are reused, so the single
			// object is checked against the same criteria.
			var searchPreferences = new BaseSearchPreferences(initialConfig.SearchPreferences, objectDN);
			var config = new DirectorySearchConfig(searchPreferences, initialConfig.Attributes, initialConfig.ClientFilter, initialConfig.LdapFilter);
			return config;
		}

        IDirectorySearchConfig IDirectorySearchConfigBuilder.CreateAsqSearchConfig(IDirectorySearchConfig initialConfig, string objectDN, string attribute)
        {
            // Like the base search, this starts a base-scope search at objectDN, but it keeps the
            // original page size and size limit and sets AttributeScopeQuery to the attribute. The
            // searcher then returns the objects referenced by that attribute of objectDN, filtered
            // by the same LDAP and client filters.
            var searchPreferences = new AsqSearchPreferences(initialConfig.SearchPreferences, objectDN, attribute);
            var config = new DirectorySearchConfig(searchPreferences, initialConfig.Attributes, initialConfig.ClientFilter, initialConfig.LdapFilter);
            return config;
        }

        /// <summary>
        /// The config holds its LDAP filter only as a string, so it is parsed back, joined by And
        /// with addFilter and evaluated again; for example, a stored object-class filter plus a
        /// filter on cn yields one string requiring both. Preferences, attributes and client filter
        /// are unchanged.
        /// </summary>
        public IDirectorySearchConfig AddFilter(IDirectorySearchConfig initialConfig, LdapFilter addFilter)
        {
            var originalLdap = this.filterOperations.FromString(initialConfig.LdapFilter);
            var ldapFilter = this.filterOperations.And(new[] { originalLdap, addFilter });
            var config = new DirectorySearchConfig(initialConfig.SearchPreferences, initialConfig.Attributes, initialConfig.ClientFilter, this.filterOperations.Eval(ldapFilter));
            return config;
        }
    }
}
