/*
 * Assembles everything an object search needs from the environment and the parameters: search
 * preferences, a validated type descriptor, merged attribute conditions, output attributes, the
 * combined LDAP filter, a searcher, a writer and a size limiter. All of these are built once in
 * the constructor and handed out through the getters, so the same instances serve every identity
 * that is searched.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.Search
{
    public class SearchServices : ISearchServices
    {
        private readonly IObjectSearcher _searcher;
        private readonly IObjectWriter _writer;
        private readonly SizeLimiter _sizeLimiter;
        private readonly ISearchPreferences _searchPreferences;
        private readonly SearchOptionsBuilder _optionsBuilder;

        public SearchServices(IEnvironment environment, IParameterCollection parameters, BusinessLogic.Filtering.IConditions externalConditions, IClientSideFilter externalClientFilter, LdapFilter externalLdapFilter)
        {
            _searchPreferences = new SearchPreferences(environment.Requires, environment.DNResolver, environment.DefaultSettings, parameters);
            var typeDescriptor = new TypeDescriptor(environment.Schema, environment.TypeFilterBuilder, environment.DefaultSettings, _searchPreferences);
            typeDescriptor.Validate();

            // The external conditions, such as the user attribute conditions, and the generic
            // object conditions go into one collection. That collection feeds the output
            // attributes, the LDAP filter and the client-side check.
            var conditions = new Filtering.ConditionCollection();
            conditions.Add(externalConditions);
            conditions.Add(SybeTix.ArsPowerShellSnapIn.BusinessLogic.Options.GenericObjectConditions.GetConditions(parameters));

            var outputAttributes = new OutputAttributes(_searchPreferences, typeDescriptor, environment.DefaultSettings, conditions, parameters);

            // The merged conditions use the wildcard mode from the preferences, while the
            // lifecycle conditions always use WildcardMode.Default. The type filter and the
            // caller's external LDAP filter are ANDed in as well.
            var ldapFilter = LdapFilter.And(
                conditions.GetFilter(_searchPreferences.WildcardMode),
                LifecycleConditions.GetConditions(parameters).GetFilter(WildcardMode.Default),
                typeDescriptor.Filter,
                externalLdapFilter
            );
            _searcher = _CreateSearcher(environment, _searchPreferences, outputAttributes, conditions, externalClientFilter, ldapFilter);
            _writer = _CreateWriter(environment, _searchPreferences, outputAttributes);
            _sizeLimiter = new SizeLimiter(environment.HostServices, _searchPreferences.SizeLimit);
            _optionsBuilder = new SearchOptionsBuilder(environment.DirectoryInfo, _searchPreferences);
        }

        public IObjectSequence IdentitySearch(IIdentityDescriptor identityDescriptor)
        {
            // When only property names are requested, no search is made and an empty sequence is
            // returned. Otherwise the search options are built from the identity's DN and the
            // search uses the identity's filter.
            if (!_searchPreferences.ReturnPropertyNamesOnly)
                return _searcher.Search(_optionsBuilder.GetSearchOptions(identityDescriptor.ObjectDN), identityDescriptor.Filter);
            return new EmptyObjectCacheCollection();
        }

        public IObjectSearcher GetSearcher()
        {
            return _searcher;
        }

        public IObjectWriter GetWriter()
        {
            return _writer;
        }

        public ISizeLimiter GetSizeLimiter()
        {
            return _sizeLimiter;
        }

        public ISearchPreferences SearchPreferences
        {
            get { return _searchPreferences; }
        }

        private static IObjectSearcher _CreateSearcher(IEnvironment environment, ISearchPreferences searchPreferences, IOutputAttributes outputAttributes, BusinessLogic.Filtering.IConditions conditions, IClientSideFilter clientFilter, LdapFilter ldapFilter)
        {
            // Joins the caller's client filter with the merged conditions under the preferences'
            // wildcard mode, so returned objects are also checked on the client.
            ClientSideFilterWithConditions combinedClientFilter = new ClientSideFilterWithConditions(clientFilter, conditions, searchPreferences.WildcardMode);
            var searcher = new ObjectSearcher(environment, searchPreferences, outputAttributes, combinedClientFilter, ldapFilter);
            return searcher;
        }

        /// <summary>
        /// The output services use a converter built on the environment's schema, and the writer
        /// receives the same output attributes as the searcher.
        /// </summary>
        private static IObjectWriter _CreateWriter(IEnvironment environment, ISearchPreferences searchPreferences, IOutputAttributes outputAttributes)
        {
            var objectFactory = environment.ObjectFactory;
            var converter = new AttributeValueConverter(environment.Schema);
            var outputServices = new OutputServices(environment.Schema, objectFactory, environment.ClassFactory, converter, searchPreferences, outputAttributes);
            var writer = new ObjectWriter(outputAttributes, outputServices, environment.HostServices);
            return writer;
        }
    }
}
