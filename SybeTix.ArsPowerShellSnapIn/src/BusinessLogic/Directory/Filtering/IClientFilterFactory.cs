/*
 * Builds a client-side filter from search conditions, with wildcard handling chosen by the mode
 * argument.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Filtering
{
    public interface IClientFilterFactory
    {
        IClientSideFilter CreateFilterForConditions(IConditions conditions, WildcardMode wildcardMode);
    }
}
