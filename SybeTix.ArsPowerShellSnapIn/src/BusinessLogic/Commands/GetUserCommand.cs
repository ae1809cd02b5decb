/*
 * Runs a user search by wrapping GetObjectCommand. It forces the object type to user and builds
 * the account-state, expiry, password and manager LDAP filters, plus the lockout client filter,
 * for the directory's server type. It also adds the user attribute conditions. BeginProcessing and
 * ProcessRecord only forward to the inner command.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetUser;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using IConditions = SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering.IConditions;
using UserConditions = SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.Internal.UserConditions;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands
{
    public class GetUserCommand
    {
        private readonly GetObjectCommand _innerCommand;

        public GetUserCommand(
            IEnvironment environment,
            IParameterCollection inputParameters)
        {
            // Always specify 'user' as lookup type
            var parameters = new ParameterCollection(inputParameters);
            parameters.Set(ParameterId.Type, "user");

            // Build conditions
            AccountFilters filters = AccountFilters.Create(environment.Directory);
            IIdentityLdapFilterBuilder identityLdapFilterBuilder = new IdentityDNLdapFilterBuilder(environment.DNResolver);
            UserFilteringPreferences userFiltering = new UserFilteringPreferences(filters, identityLdapFilterBuilder, parameters);
            // Reading these properties here runs their parameter validation and the manager DN
            // resolution during construction, so conflicting expiry parameters or a manager that
            // can't be resolved throw before BeginProcessing.
            LdapFilter identityLdapFilter = LdapFilter.And(userFiltering.AccountDisabledLdapFilter, userFiltering.AccountLockoutLdapFilter, userFiltering.AccountExpirationLdapFilter, userFiltering.PasswordExpirationLdapFilter, userFiltering.ManagerLdapFilter);
            IClientSideFilter identityClientSideFilter = userFiltering.AccountLockoutClientFilter;

            // The user conditions are built from the collection on which Type is already set to
            // user.
            _innerCommand = GetObjectCommand.Create(
                environment,
                parameters,
                UserConditions.GetConditions(parameters),
                identityClientSideFilter,
                identityLdapFilter);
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
