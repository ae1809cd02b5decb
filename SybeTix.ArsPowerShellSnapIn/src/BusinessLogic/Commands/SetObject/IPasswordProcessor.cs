/*
 * Sets a password on an IObjectCache, and receives the ISetObjectConfig, the raw parameter
 * collection and the target cache together, in that order.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.SetObject
{
    public interface IPasswordProcessor
    {
        void SetPassword(
            ISetObjectConfig config,
            IParameterCollection parameters,
            IObjectCache cache);
    }
}
