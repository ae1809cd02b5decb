/*
 * Turns cmdlet parameters into directory search preferences in two stages.
 * CreateGenericPreferences reads each parameter and falls back to injected defaults or fixed
 * values when it is empty; it also resolves a SearchRoot identity to a DN.
 * CreateObjectSearchPreferences copies those generic settings for one target and chooses the
 * search root and scope from the target's DN. Each Resolve helper returns a default for an empty
 * ParameterValue and otherwise casts the stored value, so each value must already have the
 * expected type.
 */
using System;
using System.DirectoryServices;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.Search;
using SybeTix.ArsPowerShellSnapIn.Data;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetDirectoryObject
{
	internal class SearchPreferencesBuilder : ISearchPreferencesBuilder
	{
		public SearchPreferencesBuilder(IIdentityDNResolver resolver, IDefaultSearchSettings defaults, IRequirementsValidator requires, IDirectoryInfo directoryInfo)
		{
			this.resolver = resolver;
			this.defaults = defaults;
			this.requires = requires;
			this.directoryInfo = directoryInfo;
		}

		ISearchPreferences ISearchPreferencesBuilder.CreateGenericPreferences(IParameterCollection parameters)
		{
			// The initializer runs in the listed order, so the Windows 2003 check for
			// AttributeScopeQuery happens before SearchRoot resolution can report an unresolved
			// identity.
			var preferences = new DirectorySearchPreferences
			{
				LoadAllAttributesAfterSearch = ResolveIncludeAllAttributes(parameters),
				PageSize = ResolvePageSize(parameters),
				ReturnPropertyNamesOnly = ResolveReturnPropertyNamesOnly(parameters),
				AttributeScopeQuery = ResolveAttributeScopeQuery(parameters),
				ConvertToUserFriendly = ResolveConvertToUserFriendly(parameters),
				SearchRoot = ResolveSearchRoot(parameters),
				SearchScope = ResolveSearchScope(parameters),
				SecurityMask = ResolveSecurityMask(parameters),
				SerializeObjects = ResolveSerializeObjects(parameters),
				SizeLimit = ResolveSizeLimit(parameters),
				Tombstone = ResolveTombstone(parameters),
				Type = ResolveType(parameters),
				WildcardMode = ResolveWildcardMode(parameters)
			};
			return preferences;
		}

		ISearchPreferences ISearchPreferencesBuilder.CreateObjectSearchPreferences(ISearchPreferences genericPreferences, IIdentityDescriptor descriptor)
		{
			// The root falls back in order from the target DN to the generic SearchRoot and then
			// to DefaultSearchContext. For example, with no DN and no SearchRoot parameter the
			// search starts at the default context. A known DN or an attribute scope query forces
			// Base scope, which limits the search to that one object. The generic scope applies
			// only when both are null.
			return new DirectorySearchPreferences
			{
				AttributeScopeQuery = genericPreferences.AttributeScopeQuery,
				ConvertToUserFriendly = genericPreferences.ConvertToUserFriendly,
				LoadAllAttributesAfterSearch = genericPreferences.LoadAllAttributesAfterSearch,
				PageSize = genericPreferences.PageSize,
				SizeLimit = genericPreferences.SizeLimit,
				ReturnPropertyNamesOnly = genericPreferences.ReturnPropertyNamesOnly,
				SecurityMask = genericPreferences.SecurityMask,
				SerializeObjects = genericPreferences.SerializeObjects,
				Tombstone = genericPreferences.Tombstone,
				Type = genericPreferences.Type,
				WildcardMode = genericPreferences.WildcardMode,
				SearchRoot = descriptor.ObjectDN ?? genericPreferences.SearchRoot ?? directoryInfo.DefaultSearchContext,
				SearchScope = (descriptor.ObjectDN == null && genericPreferences.AttributeScopeQuery == null) ? genericPreferences.SearchScope : SearchScope.Base
			};
		}

		/// <summary>
		/// Returns null when the parameter is absent, so the fallback chain in
		/// CreateObjectSearchPreferences can choose the root. An identity that resolves to no DN is
		/// reported through RaiseError.CannotResolveObject with the identity's value.
		/// </summary>
		private string ResolveSearchRoot(IParameterCollection parameters)
		{
			ParameterValue value = parameters.Get(ParameterId.SearchRoot);
			if (value.IsEmpty)
			{
				return null;
			}

			var source = (IIdentityParameter)value.Value;
			string dn = resolver.GetDN(source.Identity);
			if (dn == null)
			{
				RaiseError.CannotResolveObject(source.Identity.Value);
			}

			return dn;
		}

		/// <summary>
		/// An empty value uses the injected default scope; a supplied value is cast directly to
		/// SearchScope.
		/// </summary>
		private SearchScope ResolveSearchScope(IParameterCollection parameters)
		{
			ParameterValue value = parameters.Get(ParameterId.SearchScope);
			if (value.IsEmpty)
			{
				return defaults.SearchScope;
			}

			return (SearchScope) value.Value;
		}

		/// <summary>
		/// An empty value takes the injected default limit, and a supplied value is used as is,
		/// with no range check.
		/// </summary>
		private int ResolveSizeLimit(IParameterCollection parameters)
		{
			ParameterValue value = parameters.Get(ParameterId.SizeLimit);
			if (!value.IsEmpty)
			{
				return (int) value.Value;
			}

			return defaults.SizeLimit;
		}

		/// <summary>
		/// Auto is used whenever no wildcard mode was supplied.
		/// </summary>
		private static WildcardMode ResolveWildcardMode(IParameterCollection parameters)
		{
			ParameterValue value = parameters.Get(ParameterId.WildcardMode);
			if (!value.IsEmpty)
			{
				return (WildcardMode) value.Value;
			}

			return WildcardMode.Auto;
		}

		/// <summary>
		/// A switch that is absent counts as false. A present switch is read through
		/// SwitchParameter, so an explicit -Tombstone:$false also gives false.
		/// </summary>
		private static bool ResolveTombstone(IParameterCollection parameters)
		{
			ParameterValue value = parameters.Get(ParameterId.Tombstone);

			return !value.IsEmpty
				&& (bool) (System.Management.Automation.SwitchParameter) value.Value;
		}

		/// <summary>
		/// An empty Type gives null, which marks an untyped search for the type descriptor and for
		/// ResolveIncludeAllAttributes.
		/// </summary>
		private static string ResolveType(IParameterCollection parameters)
		{
			ParameterValue value = parameters.Get(ParameterId.Type);
			if (!value.IsEmpty)
			{
				return (string) value.Value;
			}

			return null;
		}

		/// <summary>
		/// An empty value takes the injected default page size; a supplied value is cast to int.
		/// </summary>
		private int ResolvePageSize(IParameterCollection parameters)
		{
			ParameterValue value = parameters.Get(ParameterId.PageSize);
			if (!value.IsEmpty)
			{
				return (int) value.Value;
			}

			return defaults.PageSize;
		}

		/// <summary>
		/// The Windows 2003 requirement is checked only when the parameter is supplied, so searches
		/// without it do not depend on the server version.
		/// </summary>
		private string ResolveAttributeScopeQuery(IParameterCollection parameters)
		{
			ParameterValue value = parameters.Get(ParameterId.AttributeScopeQuery);
			if (value.IsEmpty)
			{
				return null;
			}

			requires.Windows2003OrLater("AttributeScopeQuery");
			return (string) value.Value;
		}

		private static bool IncludeAll(IParameterCollection parameters)
		{
			ParameterValue value = parameters.Get(ParameterId.IncludeAllProperties);

			return !value.IsEmpty
				&& (bool) (System.Management.Automation.SwitchParameter) value.Value;
		}

		/// <summary>
		/// The switch inverts the result: absent gives true, and
		/// -DontConvertValuesToFriendlyRepresentation gives false.
		/// </summary>
		private static bool ResolveConvertToUserFriendly(IParameterCollection parameters)
		{
			ParameterValue value = parameters.Get(ParameterId.DontConvertValuesToFriendlyRepresentation);
			if (value.IsEmpty)
			{
				return true;
			}

			return !((bool) (System.Management.Automation.SwitchParameter) value.Value);
		}

		/// <summary>
		/// Loads all attributes only when IncludeAllProperties is set and no Type is given. For
		/// example, IncludeAllProperties with Type "user" gives false.
		/// </summary>
		private static bool ResolveIncludeAllAttributes(IParameterCollection parameters)
		{
			return IncludeAll(parameters) && parameters.Get(ParameterId.Type).IsEmpty;
		}

		private static bool ResolveReturnPropertyNamesOnly(IParameterCollection parameters)
		{
			ParameterValue value = parameters.Get(ParameterId.ReturnPropertyNamesOnly);
			return !value.IsEmpty && (bool) (System.Management.Automation.SwitchParameter) value.Value;
		}

		private static bool ResolveSerializeObjects(IParameterCollection parameters)
		{
			ParameterValue value = parameters.Get(ParameterId.SerializeValues);
			return !value.IsEmpty && (bool) (System.Management.Automation.SwitchParameter) value.Value;
		}

		/// <summary>
		/// None is used when no mask was supplied.
		/// </summary>
		private static SecurityMasks ResolveSecurityMask(IParameterCollection parameters)
		{
			ParameterValue value = parameters.Get(ParameterId.SecurityMask);
			if (!value.IsEmpty)
			{
				return (SecurityMasks) value.Value;
			}

			return SecurityMasks.None;
		}

		readonly IIdentityDNResolver resolver;
		readonly IDefaultSearchSettings defaults;
		readonly IRequirementsValidator requires;
		readonly IDirectoryInfo directoryInfo;
	}
}
