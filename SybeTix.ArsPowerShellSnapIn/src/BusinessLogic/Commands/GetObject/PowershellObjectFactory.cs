/*
 * Makes the base PSObject: an empty one when objects are to be serialized, otherwise one wrapping
 * the object the injected factory creates from the cache.
 */
using System.Management.Automation;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.Search;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject
{
    internal class PowershellObjectFactory : IPowershellObjectFactory
    {
        private readonly IObjectFactory outObjectFactory;

        public PowershellObjectFactory(IObjectFactory outObjectFactory)
        {
            this.outObjectFactory = outObjectFactory;
        }

        public PSObject CreatePsObject(ISearchPreferences searchPreferences, IObjectCache cache)
        {
            return searchPreferences.SerializeObjects ? new PSObject() : new PSObject(outObjectFactory.Create(cache));
        }
    }
}
