/*
 * Builds client-side filters from a condition set under a wildcard mode, and combines several
 * filters into one conjunction.
 */
using System.Collections.Generic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Filtering
{
    public interface IClientFilterFactory
    {
        IClientSideFilter CreateFilterForConditions(IConditions conditions, WildcardMode wildcardMode);
        IClientSideFilter And(IEnumerable<IClientSideFilter> filters);
    }
}
