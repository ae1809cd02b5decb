/*
 * Translates the group search parameters (empty, dynamic, type and scope) into LDAP filters stored
 * on GroupFilters, then ANDs all four through the aggregator. Each getter returns LdapFilter.Empty
 * when its parameter is absent. Type and scope also return Empty for enum values they do not
 * recognise.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject
{
	internal class GroupFilters : IGroupFilters
	{
		public LdapFilter EmptyGroupLdapFilter { get; internal set; }
		public LdapFilter DynamicGroupLdapFilter { get; internal set; }
		public LdapFilter GroupTypeLdapFilter { get; internal set; }
		public LdapFilter GroupScopeLdapFilter { get; internal set; }
	}

	internal class GroupFiltersBuilder : IGroupFiltersBuilder
	{
		private readonly Directory.Ldap.ILdapFilterOperations aggregator;

		public GroupFiltersBuilder(Directory.Ldap.ILdapFilterOperations aggregator)
		{
			this.aggregator = aggregator;
		}

		IGroupFilters IGroupFiltersBuilder.CreateFilters(IParameterCollection parameters)
		{
			return new GroupFilters
					{
						DynamicGroupLdapFilter = GetDynamicGroupLdapFilter(parameters),
						EmptyGroupLdapFilter = GetEmptyGroupLdapFilter(parameters),
						GroupScopeLdapFilter = GetGroupScopeLdapFilter(parameters),
						GroupTypeLdapFilter = GetGroupTypeLdapFilter(parameters),
					};
		}

		public LdapFilter GetLdapFilter(IGroupFilters filters)
		{
			return aggregator.And(new[]
						{
							filters.DynamicGroupLdapFilter,
							filters.EmptyGroupLdapFilter,
							filters.GroupScopeLdapFilter,
							filters.GroupTypeLdapFilter,
						});
		}

		private static LdapFilter GetEmptyGroupLdapFilter(IParameterCollection parameters)
		{
			var property = parameters.Get(ParameterId.Empty);

			if (property.IsEmpty)
				return LdapFilter.Empty;

			// Empty groups are those with no member value at all, found by negating the member=*
			// presence test. A false value keeps only groups that have at least one member.
			if ((bool)property.Value)
				return LdapFilter.Not(LdapFilter.AttributeEqual("member", "*"));

			return LdapFilter.AttributeEqual("member", "*");
		}

		private static LdapFilter GetDynamicGroupLdapFilter(IParameterCollection parameters)
		{
			var property = parameters.Get(ParameterId.Dynamic);

			if (property.IsEmpty)
				return LdapFilter.Empty;

			// A false value negates the TRUE test rather than matching FALSE. As a result, any
			// group whose edsaIsDynamicGroup holds something other than TRUE is returned as well.
			if ((bool)property.Value)
				return LdapFilter.AttributeEqual("edsaIsDynamicGroup", "TRUE");

			return LdapFilter.Not(LdapFilter.AttributeEqual("edsaIsDynamicGroup", "TRUE"));
		}

		//http://msdn.microsoft.com/en-us/library/ms675935.aspx
		private static LdapFilter GetGroupTypeLdapFilter(IParameterCollection parameters)
		{
			var property = parameters.Get(ParameterId.GroupType);

			if (property.IsEmpty)
				return LdapFilter.Empty;

			switch ((GroupType)property.Value)
			{
				case GroupType.Security:
					// The unchecked cast keeps the high bit, so the flag is written as its signed
					// value -2147483648. Distribution uses the negation of the same test.
					return LdapFilter.AttributeAnd("groupType", unchecked((int)0x80000000).ToString());
				case GroupType.Distribution:
					return LdapFilter.Not(LdapFilter.AttributeAnd("groupType", unchecked((int)0x80000000).ToString()));
				default:
					return LdapFilter.Empty;
			}
		}

		//http://msdn.microsoft.com/en-us/library/ms675935.aspx
		private static LdapFilter GetGroupScopeLdapFilter(IParameterCollection parameters)
		{
			// Zero marks an unrecognised scope, since none of the three scope flags below is zero.
			const int notDefined = 0;
			var group = parameters.Get(ParameterId.GroupScope);

			if (group.IsEmpty)
				return LdapFilter.Empty;

			var scopeFlag = notDefined;

			switch ((GroupScope)group.Value)
			{
				case GroupScope.DomainLocal:
					scopeFlag = 0x00000004;
					break;
				case GroupScope.Global:
					scopeFlag = 0x00000002;
					break;
				case GroupScope.Universal:
					scopeFlag = 0x00000008;
					break;
			}

			if (scopeFlag == notDefined)
				return LdapFilter.Empty;

			// For example, Global sets scopeFlag to 2 and yields an AttributeAnd on groupType with
			// the string "2".
			return LdapFilter.AttributeAnd("groupType", scopeFlag.ToString());
		}
	}
}
