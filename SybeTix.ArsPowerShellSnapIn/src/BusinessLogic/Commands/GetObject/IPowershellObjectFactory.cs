/*
 * Declares a second route to a PSObject, taking preferences and a cache but, unlike
 * IPowershellObjectBuilder, no requested-attribute list.
 */
using System.Management.Automation;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject
{
    using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.Search;

    public interface IPowershellObjectFactory
    {
        PSObject CreatePsObject(ISearchPreferences searchPreferences, IObjectCache cache);
    }
}
