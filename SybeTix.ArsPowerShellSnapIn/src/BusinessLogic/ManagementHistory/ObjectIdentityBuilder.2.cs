/*
 * Resolves an identity parameter into a distinguished name, a GUID, a SID, or a mixed SID-or-GUID
 * or GUID-or-DN holder. Every method follows the same order. First it uses the directory object
 * already attached to the parameter. Failing that, it takes the identity text as is when its
 * possible formats include the wanted form. Otherwise it asks a resolver and throws
 * DirectoryObjectNotFoundException when nothing is found. The DN and GUID-or-DN paths use the DN
 * resolver, the GUID and SID-or-GUID paths use the GUID resolver, and the SID path uses the SID
 * resolver.
 */
using System;
using System.Linq;
using System.Security.Principal;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;
using SybeTix.ArsPowerShellSnapIn.Data;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory
{
    public class ObjectIdentityBuilder : IObjectIdentityBuilder
    {
        private readonly IIdentityDNResolver dnResolver;
        private readonly IIdentitySidResolver sidResolver;
        private readonly IIdentityGuidResolver guidResolver;

        public ObjectIdentityBuilder(IIdentityDNResolver dnResolver, IIdentitySidResolver sidResolver, IIdentityGuidResolver guidResolver)
        {
            this.dnResolver = dnResolver;
            this.sidResolver = sidResolver;
            this.guidResolver = guidResolver;
        }

        string IObjectIdentityBuilder.GetObjectDN(IIdentityParameter identityParameter)
        {
            // An attached object takes priority over the identity text, so no parsing or lookup
            // happens.
            if (identityParameter.Object != null)
            {
                return identityParameter.Object.DN;
            }
            var identity = identityParameter.Identity;
            // A null PossibleFormats list skips straight to the resolver.
            if (identity.PossibleFormats != null && identity.PossibleFormats.Contains(NameFormat.DistinguishedName))
            {
                return identity.Value;
            }
            // The DN resolver receives only the identity, while the GUID and SID resolvers below
            // receive the whole parameter.
            string distinguishedName = dnResolver.GetDN(identity);
            if (distinguishedName == null)
            {
                throw new DirectoryObjectNotFoundException(identity.Value, string.Format(StringTable.E_CANT_RESOLVE_OBJECT, identity.Value));
            }
            return distinguishedName;
        }

        public Guid GetObjectGuid(IIdentityParameter identityParameter)
        {
            if (identityParameter.Object != null)
            {
                return identityParameter.Object.Guid;
            }

            var identity = identityParameter.Identity;
            if (identity.PossibleFormats != null && identity.PossibleFormats.Contains(NameFormat.Guid))
            {
                // The Guid string constructor throws FormatException if the text does not parse,
                // even when Guid is listed as a possible format.
                return new Guid(identity.Value);
            }

            var guid = guidResolver.GetGUID(identityParameter);
            // The GUID resolver reports failure with Guid.Empty, not null, so failure is tested by
            // comparing against Guid.Empty.
            if (guid == Guid.Empty)
            {
                throw new DirectoryObjectNotFoundException(identity.Value, string.Format(StringTable.E_CANT_RESOLVE_OBJECT, identity.Value));
            }

            return guid;
        }

        SecurityIdentifier IObjectIdentityBuilder.GetObjectSid(IIdentityParameter identityParameter)
        {
            if (identityParameter.Object != null)
            {
                return identityParameter.Object.Sid;
            }
            
            var identity = identityParameter.Identity;
            if (identity.PossibleFormats != null && identity.PossibleFormats.Contains(NameFormat.Sid))
            {
                // The SecurityIdentifier string constructor expects SDDL form, such as S-1-5-...,
                // and throws ArgumentException for text it cannot parse.
                return new SecurityIdentifier(identity.Value);
            }

            var securityIdentifier = sidResolver.GetSID(identityParameter);
            if (securityIdentifier == null)
            {
                throw new DirectoryObjectNotFoundException(identity.Value, string.Format(StringTable.E_CANT_RESOLVE_OBJECT, identity.Value));
            }

            return securityIdentifier;
        }

        SidOrGuid IObjectIdentityBuilder.GetObjectSidOrGuid(IIdentityParameter identityParameter)
        {
            var result = new SidOrGuid();

            if (identityParameter.Object != null)
            {
                // For an attached object only the SID is set, and Guid stays null.
                result.Sid = identityParameter.Object.Sid;
                return result;
            }

            var identity = identityParameter.Identity;
            if (identity.PossibleFormats != null)
            {
                // When the text could be either a SID or a GUID, SID wins because it is tested
                // first.
                if (identity.PossibleFormats.Contains(NameFormat.Sid))
                {
                    result.Sid = new SecurityIdentifier(identity.Value);
                    return result;
                }
                if (identity.PossibleFormats.Contains(NameFormat.Guid))
                {
                    result.Guid = new Guid(identity.Value);
                    return result;
                }
            }

            // If the format does not settle it, only the GUID resolver is asked, so a resolved
            // result always carries a Guid and no SID.
            result.Guid = guidResolver.GetGUID(identityParameter);
            if (result.Guid == Guid.Empty)
            {
                throw new DirectoryObjectNotFoundException(identity.Value, string.Format(StringTable.E_CANT_RESOLVE_OBJECT, identity.Value));
            }

            return result;
        }

        GuidOrDN IObjectIdentityBuilder.GetObjectGuidOrDN(IIdentityParameter identityParameter)
        {
            var result = new GuidOrDN();

            if (identityParameter.Object != null)
            {
                // An attached object yields its DN, never its GUID.
                result.DN = identityParameter.Object.DN;
                return result;
            }

            var identity = identityParameter.Identity;
            if (identity.PossibleFormats != null)
            {
                // DN is checked before GUID, just as GetObjectSidOrGuid checks SID before GUID.
                if (identity.PossibleFormats.Contains(NameFormat.DistinguishedName))
                {
                    result.DN = identity.Value;
                    return result;
                }
                if (identity.PossibleFormats.Contains(NameFormat.Guid))
                {
                    result.Guid = new Guid(identity.Value);
                    return result;
                }
            }

            // Only the DN resolver is used as the fallback, so a resolved result carries a DN and
            // a null Guid.
            result.DN = dnResolver.GetDN(identity);
            if (result.DN == null)
            {
                throw new DirectoryObjectNotFoundException(identity.Value, string.Format(StringTable.E_CANT_RESOLVE_OBJECT, identity.Value));
            }

            return result;
        }
    }
}
