using System.Collections.Generic;
using System.Linq;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Ldap
{
	internal class LdapFilterOperations : ILdapFilterOperations
	{
		LdapFilter ILdapFilterOperations.And(IEnumerable<LdapFilter> innerFilters)
		{
			// ToList enumerates the inner filters once, at call time, before they are combined.
			return LdapFilter.And(innerFilters.ToList());
		}

		string ILdapFilterOperations.Eval(LdapFilter filter)
		{
			return filter.Evaluate();
		}
	}
}
