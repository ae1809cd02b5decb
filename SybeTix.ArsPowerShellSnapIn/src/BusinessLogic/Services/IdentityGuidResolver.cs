/*
 * Resolves an identity parameter to an object GUID, taking the first route that applies. A
 * GUID-format identity value is parsed directly, with no directory access. A bound object gives
 * its own Guid. Any other value is turned into a DN and the object is read through a cache.
 * Guid.Empty is returned when no DN can be found, and IdentityGuidLdapFilterBuilder treats that as
 * a failure.
 */
using System;
using System.Linq;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Classes;
using SybeTix.ArsPowerShellSnapIn.Data;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services
{
    public class IdentityGuidResolver : IIdentityGuidResolver
    {
        private readonly IIdentityDNResolver _dnResolver;
        private readonly IObjectCacheBuilder _cacheBuilder;
        private readonly IClassFactory _classFactory;

        public IdentityGuidResolver(IIdentityDNResolver dnResolver, IObjectCacheBuilder cacheBuilder, IClassFactory classFactory)
        {
            _dnResolver = dnResolver;
            _cacheBuilder = cacheBuilder;
            _classFactory = classFactory;
        }

        public Guid GetGUID(IIdentityParameter identityParameter)
        {
            if (identityParameter.Object != null)
            {
                return identityParameter.Object.Guid;
            }

            IObjectIdentity identity = identityParameter.Identity;

            // PossibleFormats may be null, hence the check. When GUID is among the possible
            // formats, the value is parsed with new Guid without touching the directory.
            if (identity.PossibleFormats != null && identity.PossibleFormats.Contains(NameFormat.Guid))
            {
                return new Guid(identity.Value);
            }

            string dn = _dnResolver.GetDN(identity);

            if (dn != null)
            {
                // The object at the DN is read through a cache, and its top class supplies the
                // objectGUID.
                IObjectCache objectCache = _cacheBuilder.Build(dn);

                ITopClass topClass = _classFactory.GetTop(objectCache);

                return topClass.Guid;
            }

            return Guid.Empty;
        }
    }
}
