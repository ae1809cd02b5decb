/*
 * Picks the single IObjectCache that a restore acts on, using only the parameter collection as
 * input.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.RestoreDeleted
{
    public interface IRestoreTargetResolver
    {
        IObjectCache GetTarget(IParameterCollection parameters);
    }
}
