/*
 * Derives two LDAP filter fragments from computer parameters: one for the computer role and one
 * for the managedBy reference. Each property reads its parameter on every access and returns
 * LdapFilter.Empty when that parameter is unset, so a caller can AND both unconditionally. The
 * managed-by identity becomes a filter through the injected identity filter builder.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.Internal
{
    using Data;
    using Parameters;

    public class ComputerFilteringPreferences
    {
        private readonly IIdentityLdapFilterBuilder _identityFilterBuilder;
        private readonly IParameterCollection _parameters;

        public ComputerFilteringPreferences(IIdentityLdapFilterBuilder filterBuilder, IParameterCollection parameters)
        {
            _identityFilterBuilder = filterBuilder;
            _parameters = parameters;
        }

        public LdapFilter ComputerRoleLdapFilter
        {
            get
            {
                var parameter = _parameters.Get(ParameterId.ComputerRole);

                if (parameter.IsEmpty)
                {
                    return LdapFilter.Empty;
                }

                // DomainController maps to an AttributeAnd on userAccountControl with "8192" and
                // Member to one with "4096"; any other role value yields no filter.
                switch ((ComputerRole)parameter.Value)
                {
                    case ComputerRole.DomainController:
                        return LdapFilter.AttributeAnd("userAccountControl", 8192.ToString());
                    case ComputerRole.Member:
                        return LdapFilter.AttributeAnd("userAccountControl", 4096.ToString());
                    default:
                        return LdapFilter.Empty;
                }
            }
        }

        public LdapFilter ManagedByLdapFilter
        {
            get
            {
                var parameter = _parameters.Get(ParameterId.ManagedBy);

                if (parameter.IsEmpty)
                {
                    return LdapFilter.Empty;
                }

                // The cast expects the ManagedBy value to be an IdentityParameter and throws
                // InvalidCastException otherwise; the builder turns it into a filter on the
                // managedBy attribute.
                var identity = (IdentityParameter)parameter.Value;
                return _identityFilterBuilder.GetFilter("managedBy", identity);
            }
        }    
    }
}
