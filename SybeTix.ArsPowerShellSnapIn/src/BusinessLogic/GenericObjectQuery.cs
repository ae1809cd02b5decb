/*
 * Builds the combined LDAP filter for a generic object search from two optional parameters: a raw
 * LDAP filter string, and an Anr value that becomes an equality filter on the anr attribute. An
 * absent parameter contributes LdapFilter.Empty, and the two filters are joined with
 * LdapFilter.And, anr first.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
	public class GenericObjectQuery
	{
		private readonly IParameterCollection _parameters;

		public GenericObjectQuery(IParameterCollection parameters)
		{
			_parameters = parameters;
		}

		public LdapFilter Filter
		{
            get
            {
                ParameterValue parameterValue = _parameters.Get(ParameterId.LdapFilter);
                LdapFilter ldapFilter = (parameterValue.IsEmpty) ? LdapFilter.Empty : LdapFilter.String((string)parameterValue.Value);

                parameterValue = _parameters.Get(ParameterId.Anr);
                LdapFilter anrFilter = (parameterValue.IsEmpty) ? LdapFilter.Empty : LdapFilter.AttributeEqual("anr", (string)parameterValue.Value);

                return LdapFilter.And(anrFilter, ldapFilter);
            }
		}
	}
}
