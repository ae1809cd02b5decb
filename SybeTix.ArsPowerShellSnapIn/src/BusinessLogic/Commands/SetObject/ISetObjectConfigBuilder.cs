/*
 * Builds the ISetObjectConfig from the parameter collection in one call, with no other input.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.SetObject
{
    public interface ISetObjectConfigBuilder
    {
        ISetObjectConfig Create(IParameterCollection parameters);
    }
}
