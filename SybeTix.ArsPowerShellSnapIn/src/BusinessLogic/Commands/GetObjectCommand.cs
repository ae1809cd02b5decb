using System.Management.Automation;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.Internal;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands
{
    /// <summary>
    /// Perform cmdlet get-MELLEZOObject logic.
    /// </summary>
    public class GetObjectCommand
    {
        readonly BaseGetObjectCommand _innerCommand;

        /// <summary>
        /// Private; instances come from Create.
        /// </summary>
        GetObjectCommand(IEnvironment environment, IParameterCollection parameters,
            IConditions externalConditions, IClientSideFilter externalClientFilter, LdapFilter externalLdapFilter)
        {
            _innerCommand = new BaseGetObjectCommand(environment, parameters, 
                externalConditions, externalClientFilter, externalLdapFilter);
        }

        /// <summary>
        /// Creates instance of GetObjectCommand without external conditions
        /// or external filters.
        /// </summary>
        public static GetObjectCommand Create(IEnvironment environment, IParameterCollection parameters)
        {
            // An empty collection and empty filters add no extra restrictions.
            return Create(environment, parameters,
                new ConditionCollection(), ClientSideFilter.Empty, LdapFilter.Empty);
        }

        /// <summary>
        /// Creates instance of GetObjectCommand with external condition specified.
        /// External conditions which are used on post-filtering stage to further filter results.
        /// </summary>
        /// <remarks>
        /// Note a proper MembershipFilterFactory is used depending on connected server type
        /// (Ad, Ars, Adam, etc.).
        /// </remarks>
        public static GetObjectCommand Create(IEnvironment environment, IParameterCollection parameters,IConditions externalConditions,
            IClientSideFilter externalClientFilter, LdapFilter externalLdapFilter)
        {
            // Throws when the connected server type is not Ars, Ad or Adam.
            var filterFactory = new CustomFiltersFactory(environment.Directory);
            var preferences = new MembershipPreferences(environment.ObjectCacheBuilder, 
                environment.ClassFactory, environment.DNResolver, parameters);
            var membershipFilters = new MembershipFilters(preferences, filterFactory.GetMembershipFilters());
            var genericQuery = new GenericObjectQuery(parameters);
            var tombstoneQuery = new TombstoneQuery(environment.DNResolver, parameters);
            // All parts are joined with AND, so every membership filter and the external LDAP
            // filter narrow the generic query. External conditions and the client-side filter are
            // passed on separately, not folded in here.
            var filter = LdapFilter.And(
                genericQuery.Filter, tombstoneQuery.Filter,
                membershipFilters.MemberOfFilter, membershipFilters.NotMemberOfFilter, 
                membershipFilters.IndirectMemberOfFilter, membershipFilters.NotIndirectMemberOfFilter, externalLdapFilter);
            return new GetObjectCommand(environment, parameters, 
                externalConditions, externalClientFilter, filter);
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
