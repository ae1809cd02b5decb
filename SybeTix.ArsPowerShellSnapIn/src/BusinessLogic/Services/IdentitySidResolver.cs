/*
 * Resolves an identity parameter to a SecurityIdentifier, taking the first route that applies. A
 * bound object gives its own Sid. A value that may be in SID format is parsed directly. Any other
 * value is turned into a DN, and the object is read as a security principal. Null is returned when
 * no DN is found, and IdentitySidLdapFilterBuilder treats that as a failure.
 */
using System.Linq;
using System.Security.Principal;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Classes;
using SybeTix.ArsPowerShellSnapIn.Data;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services
{
    public class IdentitySidResolver : IIdentitySidResolver
    {
        private readonly IIdentityDNResolver _dnResolver;
        private readonly IObjectCacheBuilder _cacheBuilder;
        private readonly IClassFactory _classFactory;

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

            IObjectIdentity identity = identityParameter.Identity;

            if (identity.PossibleFormats != null && identity.PossibleFormats.Contains(NameFormat.Sid))
            {
                // SecurityIdentifier's string constructor parses the SDDL form (S-1-…) and throws
                // ArgumentException if the text is not a valid SID.
                return new SecurityIdentifier(identity.Value);
            }

            string dn = _dnResolver.GetDN(identity);

            if (dn != null)
            {
                IObjectCache objectCache = _cacheBuilder.Build(dn);

                // The security-principal view of the cached object is used because that is where
                // Sid is read, unlike the top class the GUID resolver uses.
                ISecurityPrincipalClass securityPrincipalClass = _classFactory.GetSecurityPrincipal(objectCache);

                return securityPrincipalClass.Sid;
            }

            return null;
        }
    }
}
