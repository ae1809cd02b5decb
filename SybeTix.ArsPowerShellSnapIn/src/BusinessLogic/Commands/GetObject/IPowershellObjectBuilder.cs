/*
 * Declares building a PowerShell PSObject from an IObjectCache, given search preferences and the
 * attribute names requested for output.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject
{
    using System.Collections.Generic;
    using System.Management.Automation;
    using Services.Search;

    public interface IPowershellObjectBuilder
    {
        PSObject CreatePSObject(IObjectCache cache, ISearchPreferences preferences, IEnumerable<string> requestedAttributes);
    }
}
