/*
 * Builds the settings for a member-of lookup from bound cmdlet parameters: the target identity
 * becomes a distinguished name through the injected resolver, and the Nested switch becomes a
 * boolean. The object initializer resolves the name first, so an unresolvable identity throws
 * before Nested is read.
 */
using System.Management.Automation;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.Data;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetMemberOf
{
    internal class MemberOfConfigBuilder : IMemberOfConfigBuilder
    {
        private readonly IIdentityDNResolver resolver;

        public MemberOfConfigBuilder(IIdentityDNResolver resolver)
        {
            this.resolver = resolver;
        }

        public IMemberOfConfig Create(IParameterCollection parameters)
        {
            return new MemberOfConfig
            {
                ObjectDN = ResolveObjectDN(parameters),
                Nested = ResolveNested(parameters)
            };
        }

        private string ResolveObjectDN(IParameterCollection parameters)
        {
            ParameterValue targetIdentityValue = parameters.Get(ParameterId.TargetIdentity);
            // The cast assumes the TargetIdentity value holds an IIdentityParameter; any other
            // value throws InvalidCastException.
            IIdentityParameter identityParameter = (IIdentityParameter)targetIdentityValue.Value;
            string dn = this.resolver.GetDN(identityParameter.Identity);
            // A null name means no object matched; the identity's raw value goes into the error
            // message.
            if (dn == null)
            {
                throw new ObjectNotFoundException(string.Format(StringTable.E_CANT_RESOLVE_OBJECT, identityParameter.Identity.Value));
            }

            return dn;
        }

        private bool ResolveNested(IParameterCollection parameters)
        {
            ParameterValue nestedValue = parameters.Get(ParameterId.Nested);
            // An unbound Nested switch yields false.
            if (nestedValue.IsEmpty)
            {
                return false;
            }

            // SwitchParameter converts implicitly to bool, giving its IsPresent state.
            return (SwitchParameter)nestedValue.Value;
        }

    }
}
