/*
 * Finds an identity's security identifier in the same order as the GUID resolver: an already bound
 * object's SID, a direct parse when the identity may be a SID string, then a DN lookup that loads
 * the object as a security principal.
 */
using System.Linq;
using System.Security.Principal;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes;
using SybeTix.ArsPowerShellSnapIn.Data;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services
{
    public class IdentitySidResolver : IIdentitySidResolver
    {
        readonly IIdentityDNResolver _dnResolver;
        readonly IObjectCacheBuilder _cacheBuilder;
        readonly IClassFactory _classFactory;

        public IdentitySidResolver(IIdentityDNResolver dnResolver, IObjectCacheBuilder cacheBuilder, IClassFactory classFactory)
        {
            _dnResolver = dnResolver;
            _cacheBuilder = cacheBuilder;
            _classFactory = classFactory;
        }

        public SecurityIdentifier GetSID(IIdentityParameter identityParameter)
        {
            if (identityParameter.Object != null)
            {
                return identityParameter.Object.Sid;
            }
            var identity = identityParameter.Identity;
            // The SecurityIdentifier constructor throws ArgumentException when the value is not a
            // valid SID string.
            if (identity.PossibleFormats != null && identity.PossibleFormats.Contains(NameFormat.Sid))
                return new SecurityIdentifier(identity.Value);

            var dn = _dnResolver.GetDN(identity);
            if (dn != null)
            {
                var cache = _cacheBuilder.FromDN(dn);
                var securityPrincipal = _classFactory.GetSecurityPrincipal(cache);

                return securityPrincipal.Sid;
            }

            // Null, not an exception, means no DN was found for the identity.
            return null;
        }
    }
}
