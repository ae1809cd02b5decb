/*
 * Resolves the IObjectCache that set-object acts on from the parameter collection alone.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.SetObject
{
    public interface ITargetResolver
    {
        IObjectCache GetTarget(IParameterCollection parameters);
    }
}
