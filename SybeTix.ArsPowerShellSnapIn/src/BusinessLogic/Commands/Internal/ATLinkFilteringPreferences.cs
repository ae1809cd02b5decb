/*
 * Builds one LDAP filter per AT link criterion from the cmdlet parameters. Each property returns
 * LdapFilter.Empty when its parameter is absent, so the caller can AND all of them without
 * checking. Identity lists are ORed item by item: the GUID builder handles securable objects and
 * access templates, and the SID builder handles trustees. Switches and scalars become single
 * equality tests on the matching edsa attribute. Every property recomputes its filter on each
 * read.
 */
using System.Collections.Generic;
using System.Management.Automation;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.Data;


namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.Internal
{
	public class ATLinkFilteringPreferences
	{
		private readonly IIdentityLdapFilterBuilder _guidFilterBuilder;
		private readonly IIdentityLdapFilterBuilder _sidFilterBuilder;
		private readonly IParameterCollection _parameters;
		
		
		public ATLinkFilteringPreferences(IIdentityLdapFilterBuilder guidFilterBuilder, IIdentityLdapFilterBuilder sidFilterBuilder, IParameterCollection parameters)
		{
			_guidFilterBuilder = guidFilterBuilder;
			_sidFilterBuilder = sidFilterBuilder;
			_parameters = parameters;
		}
		
		
		
		public LdapFilter SecurableObjectLdapFilter
		{
			get
			{
				var securableObjects = _parameters.Get(ParameterId.DirectoryObject);
				if (securableObjects.IsEmpty)
				{	
					return LdapFilter.Empty;
				}
				
				// Value must be an IdentityParameter array; another type throws
				// InvalidCastException.
				var items = (IdentityParameter[])securableObjects.Value;
				var filterItems = new List<LdapFilter>();
				foreach (var item in items)
				{
					filterItems.Add(_guidFilterBuilder.GetFilter("edsaSecObjectGUID", item));
				}
				// Items are ORed, so a link matches if it targets any listed object; two objects
				// give an Or of two edsaSecObjectGUID filters.
				return LdapFilter.Or(filterItems);
			}
		}
		
		public LdapFilter TrusteeLdapFilter
		{
			get
			{
				var trustees = _parameters.Get(ParameterId.Trustee);
				if (trustees.IsEmpty)
				{	
					return LdapFilter.Empty;
				}
				
				var items = (IdentityParameter[])trustees.Value;
				var filterItems = new List<LdapFilter>();
				foreach (var item in items)
				{
					filterItems.Add(_sidFilterBuilder.GetFilter("edsaTrusteeSID", item));
				}
				// Any listed trustee matches; each is turned into an edsaTrusteeSID filter by the
				// SID builder.
				return LdapFilter.Or(filterItems);
			}
		}
		
		public LdapFilter AccessTemplateLdapFilter
		{
			get
			{
				var accessTemplates = _parameters.Get(ParameterId.AccessTemplate);
				if (accessTemplates.IsEmpty)
				{	
					return LdapFilter.Empty;
				}
				
				var items = (IdentityParameter[])accessTemplates.Value;
				var filterItems = new List<LdapFilter>();
				foreach (var item in items)
				{
					filterItems.Add(_guidFilterBuilder.GetFilter("edsaAccessTemplateGUID", item));
				}
				// Any listed access template matches, each as an edsaAccessTemplateGUID filter.
				return LdapFilter.Or(filterItems);
			}
		}
			
		public LdapFilter LinkEnabledLdapFilter
		{
			get
			{
				var linkEnabled = _parameters.Get(ParameterId.LinkEnabled);
				var linkDisabled = _parameters.Get(ParameterId.LinkDisabled);
				
				if (linkEnabled.IsEmpty && linkDisabled.IsEmpty)
				{
					return LdapFilter.Empty;
				}
				
				// A present switch is read as its bool; an absent one counts as false but is told
				// apart below through IsEmpty.
				bool enabled = (!linkEnabled.IsEmpty && (bool)(SwitchParameter)linkEnabled.Value);
				bool disabled = (!linkDisabled.IsEmpty) && (bool)(SwitchParameter)linkDisabled.Value;
				
				// Only LinkDisabled given: LinkDisabled:$true gives edsaLinkDisabled=TRUE, and
				// LinkDisabled:$false gives FALSE.
				if (linkEnabled.IsEmpty)
				{
					return disabled 
						? LdapFilter.AttributeEqual("edsaLinkDisabled", "TRUE")
							: LdapFilter.AttributeEqual("edsaLinkDisabled", "FALSE");				
				}
				
				// Only LinkEnabled given: true gives edsaLinkDisabled=FALSE, and false gives TRUE.
				if (linkDisabled.IsEmpty)
				{
					return enabled
						? LdapFilter.AttributeEqual("edsaLinkDisabled", "FALSE")
							: LdapFilter.AttributeEqual("edsaLinkDisabled", "TRUE");
				}
				
				// With both switches given the values are ignored and no enabled-state filter is
				// applied.
				return LdapFilter.Empty;
			}
		}

		public LdapFilter LinkFlagsLdapFilter
		{
			get
			{
				var linkFlags = _parameters.Get(ParameterId.LinkFlags);
				if (linkFlags.IsEmpty)
				{
					return LdapFilter.Empty;
				}
				
				// The enum is compared by its integer value in decimal, so the attribute must
				// equal the whole flags value exactly.
				var value = (int)(Directory.Classes.LinkFlags)linkFlags.Value;
				return LdapFilter.AttributeEqual("edsaLinkFlags", value.ToString());
			}
		}
			
		public LdapFilter SynchronizedWithADLdapFilter
		{
			get
			{
				var syncWithAD = _parameters.Get(ParameterId.SynchronizedWithAD);
				if (syncWithAD.IsEmpty)
				{
					return LdapFilter.Empty;
				}
				
				// true becomes "1" and false "0" for the equality test on
				// edsaIsSynchronizedWithAD.
				var value = ((bool)syncWithAD.Value) ? "1" : "0";
				return LdapFilter.AttributeEqual("edsaIsSynchronizedWithAD", value);
			}
		}
	}
}
