/*
 * Builds a computer search on top of GetObjectCommand. It copies the caller's parameters, sets the
 * object type to computer, and ANDs the role and managed-by LDAP fragments into one filter. That
 * filter and the attribute conditions go to the inner command, which receives every later
 * BeginProcessing and ProcessRecord call unchanged.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands
{
    using Filtering;
    using Internal;
    using Parameters;

    public class GetComputerCommand
    {
        private readonly GetObjectCommand _innerCommand;

        public GetComputerCommand(IEnvironment environment, IParameterCollection inputParameters)
        {
            var parameters = new ParameterCollection(inputParameters);
            parameters.Set(ParameterId.Type, "computer");

            var identityFilterBuilder = new IdentityDNLdapFilterBuilder(environment.DNResolver);
            var filtering = new ComputerFilteringPreferences(identityFilterBuilder, parameters);
            // Either fragment is LdapFilter.Empty when its parameter is unset, so an unused option
            // adds no restriction.
            var ldapFilter = LdapFilter.And(
                filtering.ComputerRoleLdapFilter,
                filtering.ManagedByLdapFilter);

            _innerCommand = GetObjectCommand.Create(
                environment,
                parameters,
                ComputerConditions.GetConditions(parameters),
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
