/*
 * Applies a parameter collection to an IObjectCache through two methods with the same signature,
 * Update and UpdateCreation, so the caller picks the path; neither returns a value.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.SetObject
{
    public interface IParametersHandler
    {
        void Update(IObjectCache cache, IParameterCollection parameters);
        void UpdateCreation(IObjectCache cache, IParameterCollection parameters);
    }
}
