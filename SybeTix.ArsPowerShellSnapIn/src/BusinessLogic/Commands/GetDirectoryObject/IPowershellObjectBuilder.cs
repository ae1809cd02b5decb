/*
 * Converts one object cache into a PowerShell PSObject, given the search preferences and a list of
 * attribute names.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Classes;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.Search;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetDirectoryObject
{
    public interface IPowershellObjectBuilder
    {
        System.Management.Automation.PSObject CreatePSObject(IObjectCache cache,
                                                            ISearchPreferences preferences,
                                                            System.Collections.Generic.IEnumerable<string> attributes);
    }
}
