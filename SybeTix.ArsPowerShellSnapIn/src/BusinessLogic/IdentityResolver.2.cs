/*
 * Turns an object identity into a distinguished name. It tries each format the identity may be in,
 * in the order the identity lists them, and falls back to the lookup's catch-all search when no
 * format produces a DN.
 */
using System;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
    public class IdentityResolver : IIdentityDNResolver
    {
        private readonly ILookup _lookup;

        public IdentityResolver(ILookup lookup)
        {
            _lookup = lookup;
        }

        #region IIdentityDNResolver Members

        public string GetDN(IObjectIdentity identity)
        {
            return GetDN(identity, null);
        }

        public string GetDN(IObjectIdentity identity, string objectClass)
        {
            // A null format list means the identity could not be classified, so only the catch-all
            // lookup is tried.
            if (identity.PossibleFormats == null)
                return _lookup.LookupUnknown(identity.Value, objectClass);

            string dn = null;
            // The first format that yields a non-null DN ends the loop. Example: formats
            // [AccountName, UserPrincipalName] try LookupAccountName first and reach
            // LookupUserPrincipalName only if that returns null.
            foreach (NameFormat format in identity.PossibleFormats)
            {
                switch (format)
                {
                    case NameFormat.DistinguishedName:
                        // A DN that is not found among live objects is looked up again among
                        // deleted objects.
                        dn = _lookup.LookupDN(identity.Value) ?? _lookup.LookupDeletedDN(identity.Value);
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
                    default:
                        // Formats without a lookup here, such as Anr, are skipped; dn is still
                        // null at this point because any earlier hit would have ended the loop.
                        continue;
                }

                if (dn != null)
                    break;
            }

            return dn ?? _lookup.LookupUnknown(identity.Value, objectClass);
        }

        #endregion
    }
}
