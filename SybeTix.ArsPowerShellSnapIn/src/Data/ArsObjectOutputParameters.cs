using System.Collections.Generic;
using System.DirectoryServices;

namespace SybeTix.ArsPowerShellSnapIn.Data
{
	using System;

	/// <summary>
	/// Preferences to use when outputting the objects returned from get-*
	/// These include the fields of the objects to bring back
	/// <para/>Preferences cover the following areas:
	/// <para/>  * included directory object properties
	/// <para/>  * excluded directory object properties
	/// <para/>  * mode for which properties to load: all/all-defaults/non-default
	/// <para/>  * how should all values be converted to human-readable representations
	/// </summary>
	public class ArsObjectOutputParameters : ICloneable
	{
		private SecurityMasks _securityMasks;
		private bool _forExport;
		private bool _returnPropertyNamesOnly;
		/// <summary>
		/// Starts empty and is never null, so IncludedProperties can be enumerated without a check.
		/// </summary>
		private List<string> _includeProperties = new List<string>();
		/// <summary>
		/// Friendly conversion and default included properties start enabled; every other option
		/// starts off or null.
		/// </summary>
		private bool _convertToFriendlyRepresentation = true;
		private bool _includeAllProperties;
		private bool _useDefaultExcludedProperties;
		private bool _useDefaultIncludedProperties = true;
		private string[] _excludedProperties;
		private string[] _useDefaultExcludedPropertiesExcept;

		private ArsObjectOutputParameters()
		{
		}

		/// <summary>
		/// Returns a new instance each time, so callers can change it without affecting later
		/// defaults.
		/// </summary>
		public static ArsObjectOutputParameters Default
		{
			get { return new ArsObjectOutputParameters(); }
		}

		public SecurityMasks SecurityMasks
		{
			get { return _securityMasks; }
			set { _securityMasks = value; }
		}

		public bool ForExport
		{
			get { return _forExport; }
			set { _forExport = value; }
		}

		public bool ConvertToFriendlyRepresentation
		{
			get { return _convertToFriendlyRepresentation; }
			set { _convertToFriendlyRepresentation = value; }
		}

		public bool ReturnPropertyNamesOnly
		{
			get { return _returnPropertyNamesOnly; }
			set { _returnPropertyNamesOnly = value; }
		}

		/// <summary>
		/// By default: false
		/// <para/>Parameter description: "If true, include all available properties during load"
		/// </summary>
		public bool IncludeAllProperties
		{
			get { return _includeAllProperties; }
			set { _includeAllProperties = value; }
		}

		/// <summary>
		/// By default: false
		/// <para/>Parameter description: "If true, remove the default excluded properties"
		/// </summary>
		public bool UseDefaultExcludedProperties
		{
			get { return _useDefaultExcludedProperties; }
			set { _useDefaultExcludedProperties = value; }
		}

		/// <summary>
		/// By default: true
		/// <para/>Parameter description: "If true, return default properties"
		/// </summary>
		public bool UseDefaultIncludedProperties
		{
			get { return _useDefaultIncludedProperties; }
			set { _useDefaultIncludedProperties = value; }
		}

		/// <summary>
		/// By default: null (no exclusions)
		/// <para/>Parameter description: "Properties to exclude from loading"
		/// </summary>
		public string[] ExcludedProperties
		{
			get { return _excludedProperties; }
			set { _excludedProperties = value; }
		}

		/// <summary>
		/// By default: null
		/// </summary>
		public string[] UseDefaultExcludedPropertiesExcept
		{
			get { return _useDefaultExcludedPropertiesExcept; }
			set { _useDefaultExcludedPropertiesExcept = value; }
		}

		/// <summary>
		/// Exposes the live list rather than a copy, and it keeps duplicates and insertion order.
		/// </summary>
		public IEnumerable<string> IncludedProperties
		{
			get { return _includeProperties; }
		}

		#region Public Methods

		public void AddIncludedProperty(string property)
		{
			_includeProperties.Add(property);
		}

		/// <summary>
		/// Adds the names in array order; a null array throws from List.AddRange.
		/// </summary>
		public void AddIncludedProperties(string[] properties)
		{
			_includeProperties.AddRange(properties);
		}

		#endregion
		#region ICloneable Members

		/// <summary>
		/// The list and arrays are copied, so edits to the clone do not reach the original. The
		/// strings inside are shared, since strings cannot change.
		/// </summary>
		public object Clone()
		{
			var clone = new ArsObjectOutputParameters();
			if (_includeProperties != null)
				clone._includeProperties = new List<string>(_includeProperties);
			clone._securityMasks = _securityMasks;
			clone._forExport = _forExport;
			clone._convertToFriendlyRepresentation = _convertToFriendlyRepresentation;
			clone._returnPropertyNamesOnly = _returnPropertyNamesOnly;
			clone._includeAllProperties = _includeAllProperties;
			clone._useDefaultExcludedProperties = _useDefaultExcludedProperties;
			clone._useDefaultIncludedProperties = _useDefaultIncludedProperties;
			if (_excludedProperties != null)
				clone._excludedProperties = _excludedProperties.Clone() as string[];
			if (_useDefaultExcludedPropertiesExcept != null)
				clone._useDefaultExcludedPropertiesExcept = _useDefaultExcludedPropertiesExcept.Clone() as string[];
			return clone;
		}

		#endregion
	}
}
