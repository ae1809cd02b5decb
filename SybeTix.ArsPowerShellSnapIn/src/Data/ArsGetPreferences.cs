/*
 * Holds the search, output and object-type settings for a get operation and turns them into the
 * list of directory attributes to load. Instances come from Default, which pairs default search
 * and output parameters, or from Clone. Both GetPropertiesToLoad overloads use a dictionary as a
 * set: they add included names first and then remove excluded ones. The first overload then adds
 * objectClass and the filter attributes, so exclusions cannot drop them. The second overload takes
 * its names from a class schema and adds nothing after the exclusions.
 */
using System.Collections.Generic;
using System.DirectoryServices;

using IClassSchema = SybeTix.ArsPowerShellSnapIn.DirectoryAccess.IClassSchema;

namespace SybeTix.ArsPowerShellSnapIn.Data
{
	using System;

	public class ArsGetPreferences : ICloneable
	{
		/// <summary>
		/// Set by Default; Clone leaves it null when the source's is null, and SetObjectAttributes
		/// and both GetPropertiesToLoad overloads dereference it.
		/// </summary>
		public ArsSearchParameters Search;
		public ArsObjectOutputParameters Output;
		public string ObjectType;
		public string DefaultSearchAttribute = "anr";
		/// <summary>
		/// The {0} placeholder appears twice, so one value matches either name or anr; for "smith"
		/// the formatted filter is (|(name=smith)(anr=smith)).
		/// </summary>
		public string DefaultSearchFilterTemplate = "(|(name={0})(anr={0}))";

		/// <summary>
		/// Private, so Search and Output stay null here until Default or Clone fills them.
		/// </summary>
		private ArsGetPreferences()
		{
		}

		public static ArsGetPreferences Default
		{
			get
			{
				return new ArsGetPreferences() { Output = ArsObjectOutputParameters.Default, Search = ArsSearchParameters.Default };
			}
		}

		#region Public methods

		/// <summary>
		/// Stores the filter attributes that the first GetPropertiesToLoad overload later forces
		/// into the load list.
		/// </summary>
		public void SetObjectAttributes(object input)
		{
			Search.ObjectAttributes.BatchSet(input);
		}

		/// <summary>
		/// Names are compared case-insensitively, and every exclusion runs after every inclusion,
		/// so an exclusion always wins. Example: defaults {cn, mail}, included {Title}, excluded
		/// {MAIL} yields cn, Title, objectClass plus the filter attributes.
		/// </summary>
		public string[] GetPropertiesToLoad()
		{
			// Properties to load: default properties that can be overridden by custom properties
			var properties = new Dictionary<string, object>(StringComparer.InvariantCultureIgnoreCase);
			// When all properties are requested, the whole layering is skipped and the result
			// holds only objectClass and the filter attribute names.
			if (Output.IncludeAllProperties == false)
			{
				if (Output.UseDefaultIncludedProperties)
					foreach (string propertyName in LegacyDirectoryObject.GetDefaultOutputAttributes(ObjectType))
						properties[propertyName] = null;
				if (Output.IncludedProperties != null)
					foreach (string propertyName in Output.IncludedProperties)
						properties[propertyName] = null;
				if (Output.ExcludedProperties != null)
					foreach (string propertyName in Output.ExcludedProperties)
						properties.Remove(propertyName);
				if (Output.UseDefaultExcludedProperties && SnapinSettings.DefaultExcludedProperties != null)
					foreach (string propertyName in SnapinSettings.DefaultExcludedProperties)
						properties.Remove(propertyName);
				// Any scope other than Base also drops the configured non-base exclusions.
				if (Search.SearchScope != SearchScope.Base && SnapinSettings.DefaultPropertiesExcludedFromNonBaseSearch != null)
					foreach (string propertyName in SnapinSettings.DefaultPropertiesExcludedFromNonBaseSearch)
						properties.Remove(propertyName);
			}
			// Added after all removals, so objectClass is present in every result, whatever the
			// exclusions.
			properties["objectClass"] = null;

			// Properties used in filter cannot be excluded
			foreach (SybeTix.ArsPowerShellSnapIn.Common.ArsDirectoryAttribute attribute in Search.ObjectAttributes)
				properties[attribute.Name] = null;
			
			var result = new string[properties.Count];
			properties.Keys.CopyTo(result, 0);
			return result;
		}

		/// <summary>
		/// Uses the default case-sensitive comparer, unlike the first overload, so an exclusion
		/// only removes a name spelled with the same case. IncludeAllProperties here adds every
		/// mandatory and optional schema attribute, and the include and exclude steps still run
		/// afterwards.
		/// </summary>
		public string[] GetPropertiesToLoad(IClassSchema classSchema)
		{
			var properties = new Dictionary<string, object>();
			if (Output.IncludeAllProperties)
			{
				foreach (string propertyName in classSchema.MandatoryAttributes)
					properties[propertyName] = null;
				foreach (string propertyName in classSchema.OptionalAttributes)
					properties[propertyName] = null;
			}
			if (Output.UseDefaultIncludedProperties)
				foreach (string propertyName in LegacyDirectoryObject.GetDefaultOutputAttributes(classSchema.Name))
					properties[propertyName] = null;
			if (Output.IncludedProperties != null)
				foreach (string propertyName in Output.IncludedProperties)
					properties[propertyName] = null;
			if (Output.ExcludedProperties != null)
				foreach (string propertyName in Output.ExcludedProperties)
					properties.Remove(propertyName);
			if (Output.UseDefaultExcludedProperties && SnapinSettings.DefaultExcludedProperties != null)
				foreach (string propertyName in SnapinSettings.DefaultExcludedProperties)
					properties.Remove(propertyName);
			if (Search.SearchScope != SearchScope.Base && SnapinSettings.DefaultPropertiesExcludedFromNonBaseSearch != null)
				foreach (string propertyName in SnapinSettings.DefaultPropertiesExcludedFromNonBaseSearch)
					properties.Remove(propertyName);
			var result = new string[properties.Count];
			properties.Keys.CopyTo(result, 0);
			return result;
		}
		#endregion

		#region ICloneable Members

		/// <summary>
		/// Nested parameter objects get their own copies through Clone; the string fields are
		/// shared, which is harmless because strings are immutable.
		/// </summary>
		public object Clone()
		{
			var clone = new ArsGetPreferences();
			if (Search != null)
				clone.Search = Search.Clone() as ArsSearchParameters;
			if (Output != null)
				clone.Output = Output.Clone() as ArsObjectOutputParameters;
			clone.ObjectType = ObjectType;
			clone.DefaultSearchAttribute = DefaultSearchAttribute;
			clone.DefaultSearchFilterTemplate = DefaultSearchFilterTemplate;
			return clone;
		}

		#endregion
	}
}
