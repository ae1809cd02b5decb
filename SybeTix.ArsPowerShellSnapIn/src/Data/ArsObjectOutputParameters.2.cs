using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Linq;

namespace SybeTix.ArsPowerShellSnapIn.Data
{

    /// <summary>
    /// Parameters that give a detailed control over how objects are outputted to the PowerShell
    /// console.
    /// This way, the most regularly used options do not require their PowerShell cmdlet parameters to
    /// be sanitized after output object filtering.
    /// The options are numerous and thus described in detail. Options enabled must all have a value
    /// set to true.
    /// </summary>
    public class ArsObjectOutputParameters : ICloneable
    {
        /// <summary>
        /// Starts empty, not null, so AddIncludedProperty works without setup.
        /// </summary>
        private List<string> _includeProperties = new List<string>();
        private SecurityMasks _securityMasks;
        private bool _forExport;
        /// <summary>
        /// The friendly representation and the default included properties are on by default; every
        /// other option starts off.
        /// </summary>
        private bool _convertToFriendlyRepresentation = true;
        private bool _returnPropertyNamesOnly;
        private bool _includeAllProperties;
        private bool _useDefaultIncludedProperties = true;
        private bool _useDefaultExcludedProperties;
        private string[] _excludedProperties;
        private string[] _useDefaultExcludedPropertiesExcept;

        /// <summary>
        /// Use Default to create instances; Clone also relies on this constructor.
        /// </summary>
        private ArsObjectOutputParameters() {} //to make sure that people use the Default method first

        public static ArsObjectOutputParameters Default
        {
            get { return new ArsObjectOutputParameters(); }
        }

        public SecurityMasks SecurityMasks
        {
            get { return _securityMasks; }
            set { _securityMasks = value; }
        }

        /// <summary>
        /// Convert output into object output suitable for exports of entire directory or at least large portions of it?
        /// </summary>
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
        /// Enabling this property will getan object with all available properties of the object
        /// </summary>
        public bool IncludeAllProperties
        {
            get { return _includeAllProperties; }
            set { _includeAllProperties = value; }
        }

        /// <summary>
        /// Exclude default properties for this object type?
        /// </summary>
        public bool UseDefaultExcludedProperties
        {
            get { return _useDefaultExcludedProperties; }
            set { _useDefaultExcludedProperties = value; }
        }

        public bool UseDefaultIncludedProperties
        {
            get { return _useDefaultIncludedProperties; }
            set { _useDefaultIncludedProperties = value; }
        }

        /// <summary>
        /// Set explicit properties to ignore from the output
        /// </summary>
        public string[] ExcludedProperties
        {
            get { return _excludedProperties; }
            set { _excludedProperties = value; }
        }

        public string[] UseDefaultExcludedPropertiesExcept
        {
            get { return _useDefaultExcludedPropertiesExcept; }
            set { _useDefaultExcludedPropertiesExcept = value; }
        }

        /// <summary>
        /// If UseDefaultProperties is true, the default dependendant on the object class will be included unless the
        ///  property is explicitly excluded with ExcludeProperties.
        /// Adding an object Attribute to the IncludedProperties-parameter will yield the combined set of IncludedParameters and
        ///  object identification attributes.
        /// </summary>
        public IEnumerable<string> IncludedProperties
        {
            get
            {
                // Returns the live list, not a copy.
                return _includeProperties;
            }
        }

        public void AddIncludedProperty(string property)
        {
            _includeProperties.Add(property);
        }

        /// <summary>
        /// Passing a null array throws from AddRange.
        /// </summary>
        public void AddIncludedProperties(string[] properties)
        {
            _includeProperties.AddRange(properties);
        }

        #region ICloneable Members


        /// <summary>
        /// Lists and arrays are copied so the clone can be changed on its own; SecurityMasks is a
        /// value copied as it stands.
        /// </summary>
        public object Clone()
        {
            var clone = new ArsObjectOutputParameters();
            if (_includeProperties != null) {
                clone._includeProperties = new List<string>(_includeProperties);
            }

            clone._securityMasks = _securityMasks;
            clone._forExport = _forExport;
            clone._convertToFriendlyRepresentation = _convertToFriendlyRepresentation;
            clone._returnPropertyNamesOnly = _returnPropertyNamesOnly;
            clone._includeAllProperties = _includeAllProperties;
            clone._useDefaultExcludedProperties = _useDefaultExcludedProperties;
            clone._useDefaultIncludedProperties = _useDefaultIncludedProperties;
             
            if (_excludedProperties != null) {
                clone._excludedProperties = _excludedProperties.Clone() as string[];
            }

            if (_useDefaultExcludedPropertiesExcept != null) {
                clone._useDefaultExcludedPropertiesExcept = _useDefaultExcludedPropertiesExcept.Clone() as string[];
            }
            return clone;
        }

        #endregion
    }
}
