/*
 * A security principal object whose Name is replaced by its NTAccountName, the same text that
 * ToString returns in the base class; no other member changes.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Classes;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;

namespace SybeTix.ArsPowerShellSnapIn.UI
{
    public class ForeignSecurityPrincipalObject : SecurityPrincipalObject
    {
        public ForeignSecurityPrincipalObject(IObjectCache objectCache, IObjectCache domainCache, IClassFactory classFactory, IOutputObjectBuilder objectBuilder)
            : base(objectCache, domainCache, classFactory, objectBuilder)
        {
        }

        public override string Name
        {
            get { return NTAccountName; }
        }
    }
}
