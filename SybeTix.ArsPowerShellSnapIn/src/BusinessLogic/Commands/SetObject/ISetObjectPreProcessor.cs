/*
 * Takes a parameter collection and returns one, so adjusted parameters can be handed on to the
 * later steps.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.SetObject
{
    public interface ISetObjectPreProcessor
    {
        IParameterCollection PreProcess(IParameterCollection parameters);
    }
}
