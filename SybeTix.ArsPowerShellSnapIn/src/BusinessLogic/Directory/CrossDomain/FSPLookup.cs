using System;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.CrossDomain
{
    /// <summary>
    /// A foreign security principal stands for a principal of another domain and carries its SID;
    /// the lookup finds the object with that SID. Any other object, or a SID that no object
    /// holds, is returned as it was given.
    /// </summary>
    internal class FSPLookup : IFSPLookup
    {
        private readonly IClassFactory classFactory;
        private readonly IObjectCacheBuilder cacheBuilder;

        public FSPLookup(IClassFactory classFactory, IObjectCacheBuilder cacheBuilder)
        {
            this.classFactory = classFactory;
            this.cacheBuilder = cacheBuilder;
        }

        public IObjectCache LookupFSP(IObjectCache sourceObject)
        {
            ISecurityPrincipalClass principal = classFactory.GetSecurityPrincipal(sourceObject);
            if (!string.Equals(principal.ObjectClass, "foreignSecurityPrincipal", StringComparison.OrdinalIgnoreCase) || principal.Sid == null)
            {
                return sourceObject;
            }

            try
            {
                return cacheBuilder.FromSID(principal.Sid);
            }
            catch (ObjectNotFoundException)
            {
                return sourceObject;
            }
        }
    }
}
