/*
 * Builds the PowerShell output object for one found directory object. When FSP lookup is
 * requested, the cache is first passed through the lookup, and the returned cache replaces it for
 * every later step. A base object comes from the object factory. Each cached attribute not yet
 * present as a property then becomes a note property holding the value from the output value
 * builder. Finally, each requested attribute that is still missing is added with a null value.
 */
using System.Collections.Generic;
using System.Linq;
using System.Management.Automation;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.CrossDomain;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.Search;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject
{
    internal class PowershellObjectBuilder : IPowershellObjectBuilder
    {
        private readonly IPowershellObjectFactory psObjectFactory;
        private readonly IOutputValueBuilder valueBuilder;
        private readonly IFSPLookup fspLookup;

        public PowershellObjectBuilder(IPowershellObjectFactory psObjectFactory, IOutputValueBuilder valueBuilder, IFSPLookup fspLookup)
        {
            this.psObjectFactory = psObjectFactory;
            this.valueBuilder = valueBuilder;
            this.fspLookup = fspLookup;
        }

        PSObject IPowershellObjectBuilder.CreatePSObject(IObjectCache cache, ISearchPreferences preferences,
            IEnumerable<string> requestedAttributes)
        {
            IObjectCache lookupCache = preferences.LookupFSP ? this.fspLookup.LookupFSP(cache) : cache;
            PSObject psObject = this.psObjectFactory.CreatePsObject(preferences, lookupCache);
            AttachDynamicProperties(psObject, lookupCache, preferences, requestedAttributes);
            return psObject;
        }

        private void AttachDynamicProperties(PSObject psObject, IObjectCache cache,
            ISearchPreferences preferences, IEnumerable<string> requestedAttributes)
        {
            // Cache values are attached first so they take precedence; the later pass only fills
            // names that are still absent, e.g. requested {cn, mail} with only cn cached gives
            // cn=value and mail=null.
            AttachAttributesFromCache(cache, psObject, preferences);
            AttachEmptyAttributes(psObject, requestedAttributes);
        }

        private static void AttachEmptyAttributes(PSObject psObject, IEnumerable<string> attributes)
        {
            foreach (string attr in attributes.Where(attr => psObject.Properties.Match(attr).Count == 0))
            {
                psObject.Properties.Add(new PSNoteProperty(attr, null));
            }
        }

        private void AttachAttributesFromCache(IObjectCache cache, PSObject psObject,
            ISearchPreferences preferences)
        {
            foreach (IDirectoryAttribute attr in cache.AttributesInCache
                .Where(attr => psObject.Properties.Match(attr.Name).Count == 0))
            {
                object outputValue = this.valueBuilder.GetOutputValue(attr, preferences);
                psObject.Properties.Add(new PSNoteProperty(attr.Name, outputValue));
            }
        }
    }
}
