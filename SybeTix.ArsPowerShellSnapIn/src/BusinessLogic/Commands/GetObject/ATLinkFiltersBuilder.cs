/*
 * Turns the access-template-link parameters of a get-object call into LDAP filters and then joins
 * them into one. CreateFilters reads each relevant parameter and stores one filter per criterion
 * in an ATLinkFilters object, using LdapFilter.Empty for each parameter that was not supplied.
 * GetLdapFilter later passes all six of those filters to the injected aggregator's And.
 * Identity-valued parameters go through the GUID or SID filter builders, while switches, flags and
 * booleans become direct attribute comparisons.
 */
using System.Collections.Generic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.IdentityLdapFilterBuilder;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject
{
	internal class ATLinkFiltersBuilder : IATLinkFiltersBuilder
	{
		/// <summary>
		/// Builds the per-identity filters for the securable object and the access template, both
		/// of which are matched on GUID attributes.
		/// </summary>
		private readonly IIdentityGuidLdapFilterBuilder guidFilterBuilder;
		/// <summary>
		/// Builds the per-identity trustee filters, which are matched against edsaTrusteeSID.
		/// </summary>
		private readonly IIdentitySidLdapFilterBuilder sidFilterBuilder;
		private readonly Directory.Ldap.ILdapFilterOperations aggregator;

		public ATLinkFiltersBuilder(IIdentityGuidLdapFilterBuilder guidFilterBuilder, IIdentitySidLdapFilterBuilder sidFilterBuilder, Directory.Ldap.ILdapFilterOperations aggregator)
		{
			this.guidFilterBuilder = guidFilterBuilder;
			this.sidFilterBuilder = sidFilterBuilder;
			this.aggregator = aggregator;
		}

		IATLinkFilters IATLinkFiltersBuilder.CreateFilters(IParameterCollection parameters)
		{
			return new ATLinkFilters
			       	{
			       		SecurableObjectLdapFilter = GetSecurableObjectLdapFilter(parameters),
			       		AccessTemplateLdapFilter = GetAccessTemplateLdapFilter(parameters),
			       		LinkEnabledLdapFilter = GetLinkEnabledLdapFilter(parameters),
			       		LinkFlagsLdapFilter = GetLinkFlagsLdapFilter(parameters),
			       		SynchronizedWithADLdapFilter = GetSynchronizedWithADLdapFilter(parameters),
			       		TrusteeLdapFilter = GetTrusteeLdapFilter(parameters),
			       	};
		}

		LdapFilter IATLinkFiltersBuilder.GetLdapFilter(IATLinkFilters filters)
		{
			// Empty criteria are passed along too, and handling them is left to the aggregator.
			// The array order differs from CreateFilters, but both list the same six filters.
			return aggregator.And(new[]
				{
					filters.AccessTemplateLdapFilter,
					filters.LinkEnabledLdapFilter,
					filters.LinkFlagsLdapFilter,
					filters.SecurableObjectLdapFilter,
					filters.SynchronizedWithADLdapFilter,
					filters.TrusteeLdapFilter
				});
		}

		private LdapFilter GetSecurableObjectLdapFilter(IParameterCollection parameters)
		{
			var property = parameters.Get(ParameterId.DirectoryObject);

			if (property.IsEmpty)
				return LdapFilter.Empty;

			// The parameter value must be an IdentityParameter array, or the cast throws. Each
			// identity gives one GUID filter and the results are OR-ed, so an object matching any
			// of the listed identities qualifies.
			var items = (Data.IdentityParameter[])property.Value;
			var list = new List<LdapFilter>();

			foreach (var item in items)
				list.Add(guidFilterBuilder.GetFilter("edsaSecObjectGUID", item));

			return LdapFilter.Or(list);
		}

		private LdapFilter GetTrusteeLdapFilter(IParameterCollection parameters)
		{
			var property = parameters.Get(ParameterId.Trustee);

			if (property.IsEmpty)
				return LdapFilter.Empty;

			var items = (Data.IdentityParameter[])property.Value;
			var list = new List<LdapFilter>();

			foreach (var item in items)
				list.Add(sidFilterBuilder.GetFilter("edsaTrusteeSID", item));

			return LdapFilter.Or(list);
		}

		private LdapFilter GetAccessTemplateLdapFilter(IParameterCollection parameters)
		{
			var property = parameters.Get(ParameterId.AccessTemplate);

			if (property.IsEmpty)
				return LdapFilter.Empty;

			var items = (Data.IdentityParameter[])property.Value;
			var list = new List<LdapFilter>();

			foreach (var item in items)
				list.Add(guidFilterBuilder.GetFilter("edsaAccessTemplateGUID", item));

			return LdapFilter.Or(list);
		}

		private static LdapFilter GetLinkEnabledLdapFilter(IParameterCollection parameters)
		{
			var enabled = parameters.Get(ParameterId.LinkEnabled);
			var disabled = parameters.Get(ParameterId.LinkDisabled);

			if (enabled.IsEmpty && disabled.IsEmpty)
				return LdapFilter.Empty;

			// Each switch counts as true only if it was supplied and set. The branches below
			// choose by which parameters are present, not just by these values.
			var x = !enabled.IsEmpty && (bool) (System.Management.Automation.SwitchParameter) enabled.Value;
			var y = !disabled.IsEmpty && (bool) (System.Management.Automation.SwitchParameter) disabled.Value;

			// Only -LinkDisabled was given: a set switch gives edsaLinkDisabled=TRUE and a cleared
			// one gives FALSE.
			if (enabled.IsEmpty)
			{
				if (!y)
					return LdapFilter.AttributeEqual("edsaLinkDisabled", "FALSE");

				return LdapFilter.AttributeEqual("edsaLinkDisabled", "TRUE");
			}

			// Only -LinkEnabled was given: the mapping is inverted, so a set switch gives
			// edsaLinkDisabled=FALSE and a cleared one gives TRUE.
			if (disabled.IsEmpty)
			{
				if (!x)
					return LdapFilter.AttributeEqual("edsaLinkDisabled", "TRUE");

				return LdapFilter.AttributeEqual("edsaLinkDisabled", "FALSE");
			}

			//both are set
			return LdapFilter.Empty;
		}

		private static LdapFilter GetLinkFlagsLdapFilter(IParameterCollection parameters)
		{
			var property = parameters.Get(ParameterId.LinkFlags);

			if (property.IsEmpty)
				return LdapFilter.Empty;

			// The enum is cast to its integer and compared as a decimal string, so a value whose
			// integer is 5 becomes edsaLinkFlags equal to "5". Because this is an equality test,
			// the whole flag value must match exactly.
			var flags = (int)(Directory.Classes.LinkFlags)property.Value;
			return LdapFilter.AttributeEqual("edsaLinkFlags", flags.ToString());
		}

		private static LdapFilter GetSynchronizedWithADLdapFilter(IParameterCollection parameters)
		{
			var property = parameters.Get(ParameterId.SynchronizedWithAD);

			if (property.IsEmpty)
				return LdapFilter.Empty;

			// Here the value is a plain bool, not a SwitchParameter. It is written as 1 or 0
			// rather than the TRUE/FALSE used for edsaLinkDisabled.
			var value = ((bool)property.Value) ? "1" : "0";			
			return LdapFilter.AttributeEqual("edsaIsSynchronizedWithAD", value);
		}
	}
}
