/*
 * Finds an identity's GUID by the cheapest available route: an already bound directory object,
 * then the identity string itself when it may be a GUID, then a DN lookup that loads the object
 * and reads its GUID.
 */
using System.Linq;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes;
using SybeTix.ArsPowerShellSnapIn.Data;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services
{
    public class IdentityGuidResolver : IIdentityGuidResolver
    {
        readonly IIdentityDNResolver _dnResolver;
        readonly IObjectCacheBuilder _cacheBuilder;
        readonly IClassFactory _classFactory;

        public IdentityGuidResolver(IIdentityDNResolver dnResolver, IObjectCacheBuilder cacheBuilder, IClassFactory classFactory)
        {
            _dnResolver = dnResolver;
            _cacheBuilder = cacheBuilder;
            _classFactory = classFactory;
        }


        public System.Guid GetGUID(IIdentityParameter identityParameter)
        {
            if (identityParameter.Object != null)
            {
                return identityParameter.Object.Guid;
            }
            var identity = identityParameter.Identity;
            
            // When Guid is among the possible formats the value is parsed directly, and a string
            // that is not a GUID makes the Guid constructor throw.
            if (identity.PossibleFormats != null && identity.PossibleFormats.Contains(NameFormat.Guid))
                return new System.Guid(identity.Value);

            var dn = _dnResolver.GetDN(identity);
            if (dn != null)
            {
                var cache = _cacheBuilder.FromDN(dn);
                var top = _classFactory.GetTop(cache);
                return top.Guid;
            }

            // Guid.Empty signals that no DN was found.
            return System.Guid.Empty;
        }
    }
}
