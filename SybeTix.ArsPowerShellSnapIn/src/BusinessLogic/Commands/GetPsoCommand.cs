/*
 * Queries password settings objects through GetObjectCommand. The type is fixed to
 * msDS-PasswordSettings, and only the attribute conditions from PasswordSettingConditions narrow
 * the result; both the client-side and LDAP filters stay empty.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands
{
    using Filtering;
    using Internal;
    using Parameters;

    public class GetPsoCommand
    {
        private readonly GetObjectCommand _innerCommand;

        public GetPsoCommand(IEnvironment environment, IParameterCollection inputParameters)
        {
            // This requirement check runs before the parameters or the inner command are built.
            environment.Requires.Windows2008AdMode();

            var parameters = new ParameterCollection(inputParameters);
            parameters.Set(ParameterId.Type, "msDS-PasswordSettings");

            _innerCommand = GetObjectCommand.Create(
                environment,
                parameters,
                PasswordSettingConditions.GetConditions(parameters),
                ClientSideFilter.Empty,
                LdapFilter.Empty);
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
