/*
 * Updates an IObjectCache from a parameter collection and hands back an IObjectCache as the
 * result.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.SetObject
{
    public interface IObjectUpdater
    {
        IObjectCache Update(IObjectCache cache, IParameterCollection parameters);
    }
}
