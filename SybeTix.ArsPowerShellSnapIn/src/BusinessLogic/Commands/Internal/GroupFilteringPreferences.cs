/*
 * Maps four optional group parameters to LDAP filter fragments that GetGroupCommand ANDs together.
 * Each property reads its parameter on access and returns LdapFilter.Empty when the parameter is
 * unset or holds an enum value it does not handle, so unused options never narrow the search. The
 * two boolean switches choose between a filter and its negation. The type and scope options use
 * AttributeAnd on groupType.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.Internal
{
    using Parameters;

    public class GroupFilteringPreferences
    {
        private readonly IParameterCollection _parameters;

        public GroupFilteringPreferences(IParameterCollection parameters)
        {
            _parameters = parameters;
        }

        public LdapFilter EmptyGroupLdapFilter
        {
            get
            {
                var parameter = _parameters.Get(ParameterId.Empty);

                if (parameter.IsEmpty)
                {
                    return LdapFilter.Empty;
                }

                // Empty = false keeps groups that have any member value (member=*); Empty = true
                // negates that to keep groups with no member value.
                if (!(bool)parameter.Value)
                {
                    return LdapFilter.AttributeEqual("member", "*");
                }

                return LdapFilter.Not(LdapFilter.AttributeEqual("member", "*"));
            }
        }

        public LdapFilter DynamicGroupLdapFilter
        {
            get
            {
                var parameter = _parameters.Get(ParameterId.Dynamic);

                if (parameter.IsEmpty)
                {
                    return LdapFilter.Empty;
                }

                // Dynamic = false excludes groups whose edsaIsDynamicGroup equals TRUE, which
                // still keeps groups lacking that attribute; Dynamic = true requires the value
                // TRUE.
                if (!(bool)parameter.Value)
                {
                    return LdapFilter.Not(LdapFilter.AttributeEqual("edsaIsDynamicGroup", "TRUE"));
                }

                return LdapFilter.AttributeEqual("edsaIsDynamicGroup", "TRUE");
            }
        }

        public LdapFilter GroupTypeLdapFilter
        {
            get
            {
                var parameter = _parameters.Get(ParameterId.GroupType);

                if (parameter.IsEmpty)
                {
                    return LdapFilter.Empty;
                }

                // int.MinValue has only its top bit set and ToString gives "-2147483648". Security
                // uses AttributeAnd with that value, and Distribution wraps the same test in Not.
                var groupTypeFlag = int.MinValue;
                switch ((GroupType)parameter.Value)
                {
                    case GroupType.Security:
                        return LdapFilter.AttributeAnd("groupType", groupTypeFlag.ToString());
                    case GroupType.Distribution:
                        return LdapFilter.Not(LdapFilter.AttributeAnd("groupType", groupTypeFlag.ToString()));
                    default:
                        return LdapFilter.Empty;
                }
            }
        }

        public LdapFilter GroupScopeLdapFilter
        {
            get
            {
                var parameter = _parameters.Get(ParameterId.GroupScope);

                if (parameter.IsEmpty)
                {
                    return LdapFilter.Empty;
                }

                // Zero marks an unhandled scope. For example, Global sets 2 and yields
                // AttributeAnd on groupType with "2", while an unrecognised enum value leaves 0
                // and returns no filter.
                var scopeFlags = 0;
                switch ((GroupScope)parameter.Value)
                {
                    case GroupScope.DomainLocal:
                        scopeFlags = 4;
                        break;
                    case GroupScope.Global:
                        scopeFlags = 2;
                        break;
                    case GroupScope.Universal:
                        scopeFlags = 8;
                        break;
                }

                if (scopeFlags == 0)
                {
                    return LdapFilter.Empty;
                }

                return LdapFilter.AttributeAnd("groupType", scopeFlags.ToString());
            }
        }
    }
}
