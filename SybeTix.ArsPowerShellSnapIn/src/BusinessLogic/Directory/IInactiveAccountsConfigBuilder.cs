/*
 * Builds an IInactiveAccountsConfig from a parameter collection in one call.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory
{
    public interface IInactiveAccountsConfigBuilder
    {
        IInactiveAccountsConfig GetConfig(IParameterCollection parameters);
    }
}
