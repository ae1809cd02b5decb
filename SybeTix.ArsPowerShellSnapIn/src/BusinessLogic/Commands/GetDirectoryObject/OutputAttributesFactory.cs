/*
 * Supplies the attribute lists that OutputAttributesBuilder combines, drawing on the search
 * preferences, the object type's attribute sets, the parameters and the configured defaults.
 * Switch parameters are read only for presence through IsEmpty, never for their value. Lists are
 * built with Concat and can hold duplicates; the builder's set operations remove them.
 */
using System.Collections.Generic;
using System.DirectoryServices;
using System.Linq;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.Search;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetDirectoryObject
{
	#region Implementation

	internal class OutputAttributesFactory : IOutputAttributesFactory
	{
		#region fields

		private readonly IDefaultOutputSettings defaults;

		#endregion

		#region constructors

		public OutputAttributesFactory (IDefaultOutputSettings defaults)
		{
			this.defaults = defaults;
		}

		#endregion

		#region IOutputAttributesFactory Members

		IEnumerable<string> IOutputAttributesFactory.GetAttributesToInclude (
			ISearchPreferences preferences, ITypeDescriptor typeDescriptor,
			IParameterCollection parameters)
		{
			// When all attributes are loaded after the search, nothing is requested up front.
			if (preferences.LoadAllAttributesAfterSearch)
			{
				return Enumerable.Empty<string> ();
			}
			// IncludeAllProperties replaces both the default and the explicit lists with all of
			// the type's attributes.
			return parameters.Get (ParameterId.IncludeAllProperties).IsEmpty
				? GetDefaultIncludeAttributes (typeDescriptor, parameters).Concat (GetExplicitIncludeAttributes (parameters))
				: typeDescriptor.AllAttributes;
		}

		private static IEnumerable<string> GetDefaultIncludeAttributes (ITypeDescriptor typeDescriptor,
			IParameterCollection parameters)
		{
			// Default included attributes are on unless DontUseDefaultIncludedProperties is given.
			return parameters.Get (ParameterId.DontUseDefaultIncludedProperties).IsEmpty
				? typeDescriptor.DefaultAttributes : Enumerable.Empty<string> ();
		}

		private static IEnumerable<string> GetExplicitIncludeAttributes (IParameterCollection parameters)
		{
			return parameters.Get (ParameterId.IncludedProperties).IsEmpty ? Enumerable.Empty<string> () :
				(IEnumerable<string>) parameters.Get (ParameterId.IncludedProperties).Value;
		}

		IEnumerable<string> IOutputAttributesFactory.GetAttributesToExclude (
			ISearchPreferences preferences,
			IParameterCollection parameters)
		{
			return GetDefaultExcludedAttributes (parameters)
				.Concat (GetExplicitExcludedAttributes (parameters)).Concat (GetExcludedIfNonBase (preferences));
		}

		private IEnumerable<string> GetDefaultExcludedAttributes (IParameterCollection parameters)
		{
			// Default exclusions work the opposite way: they are off unless
			// UseDefaultExcludedProperties is given.
			return parameters.Get (ParameterId.UseDefaultExcludedProperties).IsEmpty
				? Enumerable.Empty<string> () : defaults.ExcludeAttributes;
		}

		private static IEnumerable<string> GetExplicitExcludedAttributes (IParameterCollection parameters)
		{
			ParameterValue pv = parameters.Get (ParameterId.ExcludedProperties);
			return pv.IsEmpty ? Enumerable.Empty<string> () : (IEnumerable<string>) pv.Value;
		}

		private IEnumerable<string> GetExcludedIfNonBase (ISearchPreferences preferences)
		{
			// The non-base exclusions apply only to one-level or subtree searches that request
			// attributes up front.
			return preferences.SearchScope == SearchScope.Base || preferences.LoadAllAttributesAfterSearch
				? Enumerable.Empty<string> () : defaults.ExcludeAttributesIfNonBaseSearch;
		}

		IEnumerable<string> IOutputAttributesFactory.GetMandatoryAttributes (ISearchPreferences preferences,
			IConditions conditions, IParameterCollection parameters)
		{
			// Condition attribute names are requested together with objectClass.
			// nTSecurityDescriptor is added when the security mask is not None, and isDeleted and
			// lastKnownParent are added for tombstone searches.
			if (!preferences.LoadAllAttributesAfterSearch)
			{
				IEnumerable<string> mandatoryAttributes = conditions.AttributeNames.Concat (new[] { "objectClass" });
				return 
					mandatoryAttributes
						.Concat (preferences.SecurityMask == SecurityMasks.None ? Enumerable.Empty<string> () : new[] { "nTSecurityDescriptor" })
							.Concat (preferences.Tombstone ? new[] { "isDeleted", "lastKnownParent" } : Enumerable.Empty<string> ());
			}
			// When attributes load after the search, objectClass is the only mandatory attribute.
			return new[] { "objectClass" };
		}

		#endregion
	}

	#endregion
}
