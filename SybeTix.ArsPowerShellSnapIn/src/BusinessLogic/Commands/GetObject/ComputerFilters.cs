/*
 * Builds the computer-specific part of a get-object search, which is a single filter derived from
 * the ComputerRole parameter. GetLdapFilter returns that filter unchanged and does not go through
 * the aggregator.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject
{
	internal class ComputerFilters : IComputerFilters
	{
		public LdapFilter ComputerRoleLdapFilter { get; internal set; }
	}

	internal class ComputerFiltersBuilder : IComputerFiltersBuilder
	{
		private readonly IIdentityDNLdapFilterBuilder filterBuilder;
		private readonly Directory.Ldap.ILdapFilterOperations aggregator;

		public ComputerFiltersBuilder(IIdentityDNLdapFilterBuilder filterBuilder, Directory.Ldap.ILdapFilterOperations aggregator)
		{
			this.filterBuilder = filterBuilder;
			this.aggregator = aggregator;
		}

		public IComputerFilters CreateFilters(IParameterCollection parameters)
		{
			return new ComputerFilters
			{
				ComputerRoleLdapFilter = GetComputerRoleLdapFilter(parameters)
			};
		}

		public LdapFilter GetLdapFilter(IComputerFilters filters)
		{
			return filters.ComputerRoleLdapFilter;
		}

		//http://msdn.microsoft.com/en-us/library/cc223337.aspx
		private static LdapFilter GetComputerRoleLdapFilter(IParameterCollection parameters)
		{
			var property = parameters.Get(ParameterId.ComputerRole);

			if (property.IsEmpty)
				return LdapFilter.Empty;

			// DomainController builds an AttributeAnd on userAccountControl with 8192 (0x2000),
			// and Member does the same with 4096 (0x1000). Any other role value, or an absent
			// parameter, yields Empty, so no role restriction is applied.
			switch ((ComputerRole)property.Value)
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
}
