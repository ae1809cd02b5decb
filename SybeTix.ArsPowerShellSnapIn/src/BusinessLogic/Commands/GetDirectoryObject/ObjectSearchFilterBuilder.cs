/*
 * Builds the base LDAP filter of a directory search from the raw LdapFilter parameter and the Anr
 * parameter.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetDirectoryObject
{
	#region Interface

	internal interface IObjectSearchFilterBuilder
	{
		LdapFilter GetLdapFilter (IParameterCollection parameters);
	}

	#endregion

	#region Implementation

	internal class ObjectSearchFilterBuilder : IObjectSearchFilterBuilder
	{
		#region IObjectSearchFilterBuilder Members

		LdapFilter IObjectSearchFilterBuilder.GetLdapFilter (IParameterCollection parameters)
		{
			ParameterValue ldapFilterValue = parameters.Get (ParameterId.LdapFilter);
			LdapFilter ldapFilter = ldapFilterValue.IsEmpty
				? LdapFilter.Empty
				: LdapFilter.String ((string) ldapFilterValue.Value);
			ParameterValue anrValue = parameters.Get (ParameterId.Anr);
			LdapFilter anrFilter = anrValue.IsEmpty
				? LdapFilter.Empty
				: LdapFilter.AttributeEqual ("anr", (string) anrValue.Value);
			// A missing parameter becomes LdapFilter.Empty before the And. For Anr "smith" and no
			// raw filter, the operands are anr equal to smith and Empty. Both parameter values
			// must be strings.
			return LdapFilter.And (anrFilter, ldapFilter);
		}

		#endregion
	}

	#endregion
}
