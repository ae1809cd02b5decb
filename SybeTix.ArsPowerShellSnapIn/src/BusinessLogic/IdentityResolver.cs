/*
 * Turns an IObjectIdentity into a distinguished name. It tries the ILookup method for each
 * possible format in order and falls back to an unknown-format lookup.
 */
using System;
using System.Linq;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
    public class IdentityResolver : IIdentityDNResolver
    {
        private readonly ILookup _lookup;

        public IdentityResolver(ILookup lookup)
        {
            _lookup = lookup;
        }

        public string GetDN(IObjectIdentity identity)
        {
            // Passes no object class, which matters only for the final unknown lookup.
            return GetDN(identity, null);
        }

        public string GetDN(IObjectIdentity identity, string objectClass)
        {
            if (identity.PossibleFormats == null)
            {
                return _lookup.LookupUnknown(identity.Value, objectClass);
            }

            string dn = null;

            // The first format whose lookup returns non-null wins. Formats without a case here,
            // such as Anr, leave dn null, so 'anr=bob' falls through to LookupUnknown('bob',
            // objectClass).
            foreach (var format in identity.PossibleFormats)
            {
                switch (format)
                {
                    case NameFormat.DistinguishedName:
                        dn = _lookup.LookupDN(identity.Value);
                        break;
                    case NameFormat.CanonicalName:
                        dn = _lookup.LookupCanonicalName(identity.Value);
                        break;
                    case NameFormat.AccountName:
                        dn = _lookup.LookupAccountName(identity.Value);
                        break;
                    case NameFormat.UserPrincipalName:
                        dn = _lookup.LookupUserPrincipalName(identity.Value);
                        break;
                    case NameFormat.Sid:
                        dn = _lookup.LookupSid(identity.Value);
                        break;
                    case NameFormat.Guid:
                        dn = _lookup.LookupGuid(identity.Value);
                        break;
                }
                if (dn != null)
                    return dn;
            }

            // Also reached when every format's lookup returned null. objectClass narrows only this
            // lookup.
            return _lookup.LookupUnknown(identity.Value, objectClass);
        }
    }
}
