/*
 * Builds the LDAP filter part that controls whether a Get-Object search returns deleted objects,
 * based on the Tombstone, ShowRecycled and LastKnownParent parameters. GetLdapFilter reads each
 * parameter through the helpers, then ANDs three conditions, each either a real clause or
 * LdapFilter.Empty. LastKnownParent is turned into a DN through the injected resolver.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.Data;
using System.Linq;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject
{
    internal class TombstoneFilterBuilder : ITombstoneFilterBuilder
    {
        private readonly IIdentityDNResolver resolver;

        public TombstoneFilterBuilder(IIdentityDNResolver resolver)
        {
            this.resolver = resolver;
        }

        public LdapFilter GetLdapFilter(IParameterCollection parameters)
        {
            bool isTombstone = IsTombstone(parameters);
            bool isRecycled = IsRecycled(parameters);
            string lastKnownParentDN = GetLastKnownParentDN(parameters, isTombstone);

            LdapFilter includeTombstone = isTombstone ? LdapFilter.AttributeEqual("isDeleted", "*") : LdapFilter.Empty;
            // Applies only with Tombstone and without ShowRecycled; for example, -Tombstone alone
            // yields isDeleted=* plus NOT isRecycled=*.
            LdapFilter excludeRecycled = (!isRecycled && isTombstone != false) ? LdapFilter.Not(LdapFilter.AttributeEqual("isRecycled", "*")) : LdapFilter.Empty;
            LdapFilter lastKnownParentFilter = (isTombstone && lastKnownParentDN != null) ? LdapFilter.AttributeEqual("lastKnownParent", lastKnownParentDN) : LdapFilter.Empty;

            return LdapFilter.And(includeTombstone, excludeRecycled, lastKnownParentFilter);
        }


        private static bool IsTombstone(IParameterCollection parameters)
        {
            ParameterValue parameterValue = parameters.Get(ParameterId.Tombstone);
            return !parameterValue.IsEmpty && (bool)((System.Management.Automation.SwitchParameter)parameterValue.Value);
        }

        private static bool IsRecycled(IParameterCollection parameters)
        {
            ParameterValue parameterValue = parameters.Get(ParameterId.ShowRecycled);
            // Only the presence of ShowRecycled counts here, not its value, unlike Tombstone,
            // whose switch value is read.
            return !parameterValue.IsEmpty;
        }

        private string GetLastKnownParentDN(IParameterCollection parameters, bool isTombstone)
        {
            ParameterValue parameterValue = parameters.Get(ParameterId.LastKnownParent);

            if (parameterValue.IsEmpty)
                return null;

            // LastKnownParent is rejected unless Tombstone is also set, since the clause only
            // applies to deleted objects.
            if (!isTombstone)
                throw new ParameterValidationException(ErrorMessage.LastKnownParentWithoutTombstone);

            IdentityParameter identityParameter = (IdentityParameter)parameterValue.Value;
            var identity = new Identity(identityParameter.RawValue);
            // If the identity may already be a DN, its value is used as is; otherwise the resolver
            // looks it up, and a null result throws.
            string dn = identity.PossibleFormats != null && identity.PossibleFormats.Contains(NameFormat.DistinguishedName)
                ? identity.Value
                : resolver.GetDN(identity);

            if (dn == null)
                throw new IdentityException(ErrorMessage.CannotResolveObjectForIdentity(identityParameter.RawValue));

            return dn;
        }
    }
}
