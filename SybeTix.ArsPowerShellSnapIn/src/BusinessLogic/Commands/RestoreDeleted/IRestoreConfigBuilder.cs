/*
 * Builds an IRestoreConfig from an IParameterCollection in one call, with no other input passed
 * in.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.RestoreDeleted
{
    public interface IRestoreConfigBuilder
    {
        IRestoreConfig GetConfig(IParameterCollection parameters);
    }
}
