/*
 * Maps the ILdapFilterOperations interface onto LdapFilter's static factories. And and Or turn
 * their inputs into lists before combining them, FromString wraps raw filter text, and Eval
 * renders a filter by calling Evaluate.
 */
using System.Collections.Generic;
using System.Linq;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Ldap
{
	/// <summary>
	/// The members are explicit interface implementations, so callers reach them only through an
	/// ILdapFilterOperations reference.
	/// </summary>
	internal class LdapFilterOperations : ILdapFilterOperations
	{
		LdapFilter ILdapFilterOperations.And(IEnumerable<LdapFilter> innerFilters)
		{
			// ToList enumerates the inner filters once, at call time, before they are combined.
			return LdapFilter.And(innerFilters.ToList());
		}

		LdapFilter ILdapFilterOperations.Or(IEnumerable<LdapFilter> innerFilters)
		{
			return LdapFilter.Or(innerFilters.ToList());
		}

		LdapFilter ILdapFilterOperations.FromString(string filter)
		{
			return LdapFilter.String(filter);
		}

		string ILdapFilterOperations.Eval(LdapFilter filter)
		{
			return filter.Evaluate();
		}
	}
}
