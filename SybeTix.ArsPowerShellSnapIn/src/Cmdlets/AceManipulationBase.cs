/*
 * Resolves the names given for properties, property sets, extended rights, validated writes, child
 * object classes and applied-to classes into schema objects, for cmdlets that work on access
 * control entries. BeginProcessing runs six lookups, one per parameter. Each lookup skips an
 * unbound array, treats a leading "all" as a flag, and otherwise resolves every name through the
 * connection's schema. Names the schema does not know are reported as warnings and dropped, so the
 * cmdlet does not stop. Derived cmdlets read the results through the protected lists and All*
 * flags. A derived cmdlet that overrides BeginProcessing must call this one, or every list stays
 * null and every flag stays false.
 */
using System;
using System.Collections.Generic;
using System.Management.Automation;

namespace SybeTix.ArsPowerShellSnapIn.Cmdlets
{
    public class AceManipulationBase : AdsiConnectionBasedCmdlet
    {
        /// <summary>
        /// Identity of the object whose entries are handled; derived cmdlets set it through
        /// TargetIdentity, since it is not bound as a parameter here.
        /// </summary>
        private Data.IdentityParameter _targetIdentity;

        /// <summary>
        /// Raw names bound from the PowerShell parameters below; each stays null when its parameter
        /// is not supplied.
        /// </summary>
        private string[] _properties;
        private string[] _propertySets;
        private string[] _extendedRights;
        private string[] _validatedWrites;
        private string[] _childTypes;
        private string[] _applyToTypes;

        /// <summary>
        /// Schema objects resolved in BeginProcessing. A list is null when its array was unbound or
        /// began with "all", and it holds only the names the schema recognised.
        /// </summary>
        private List<Data.ArsPropertyObject> _propertyList;
        private List<Data.ArsExtendedRightObject> _propertySetList;
        private List<Data.ArsExtendedRightObject> _extendedRightList;
        private List<Data.ArsExtendedRightObject> _validatedWriteList;
        private List<Data.ArsClassObject> _childTypeList;
        private List<Data.ArsClassObject> _applyToTypeList;

        /// <summary>
        /// Set true when the first element of the matching array is "all"; the matching list is
        /// then left unbuilt.
        /// </summary>
        private bool _allProperties;
        private bool _allExtendedRights;
        private bool _allValidatedWrites;
        private bool _allChildTypes;
        private bool _allApplyToTypes;

        protected Data.IdentityParameter TargetIdentity
        {
            get
            {
                return _targetIdentity;
            }
            set
            {
                _targetIdentity = value;
            }
        }
        protected List<Data.ArsPropertyObject> PropertyList
        {
            get
            {
                return _propertyList;
            }
        }
        protected List<Data.ArsExtendedRightObject> PropertySetList
        {
            get
            {
                return _propertySetList;
            }
        }
        protected List<Data.ArsExtendedRightObject> ExtendedRightList
        {
            get
            {
                return _extendedRightList;
            }
        }
        protected List<Data.ArsExtendedRightObject> ValidatedWriteList
        {
            get
            {
                return _validatedWriteList;
            }
        }
        protected List<Data.ArsClassObject> ChildList
        {
            get
            {
                return _childTypeList;
            }
        }
        protected List<Data.ArsClassObject> ApplyToTypeList
        {
            get
            {
                return _applyToTypeList;
            }
        }
        protected bool AllProperties
        {
            get
            {
                return _allProperties;
            }
        }
        protected bool AllExtendedRights
        {
            get
            {
                return _allExtendedRights;
            }
        }
        protected bool AllValidatedWrites
        {
            get
            {
                return _allValidatedWrites;
            }
        }
        protected bool AllChildTypes
        {
            get
            {
                return _allChildTypes;
            }
        }
        protected bool AllApplyToTypes
        {
            get
            {
                return _allApplyToTypes;
            }
        }

        /// <summary>
        /// All six name arrays share the Default parameter set and reject null or empty input at
        /// binding time, so each lookup only has to handle the unbound, null case.
        /// </summary>
        [Parameter(ParameterSetName = "Default")]
        [ValidateNotNullOrEmpty]
        public string[] Property
        {
            get
            {
                return _properties;
            }
            set
            {
                _properties = value;
            }
        }
        [Parameter(ParameterSetName = "Default")]
        [ValidateNotNullOrEmpty]
        public string[] PropertySet
        {
            get
            {
                return _propertySets;
            }
            set
            {
                _propertySets = value;
            }
        }
        [Parameter(ParameterSetName = "Default")]
        [ValidateNotNullOrEmpty]
        public string[] ExtendedRight
        {
            get
            {
                return _extendedRights;
            }
            set
            {
                _extendedRights = value;
            }
        }
        [Parameter(ParameterSetName = "Default")]
        [ValidateNotNullOrEmpty]
        public string[] ValidatedWrite
        {
            get
            {
                return _validatedWrites;
            }
            set
            {
                _validatedWrites = value;
            }
        }
        [Parameter(ParameterSetName = "Default")]
        [ValidateNotNullOrEmpty]
        public string[] ChildType
        {
            get
            {
                return _childTypes;
            }
            set
            {
                _childTypes = value;
            }
        }
        [Parameter(ParameterSetName = "Default")]
        [ValidateNotNullOrEmpty]
        public string[] ApplyToType
        {
            get
            {
                return _applyToTypes;
            }
            set
            {
                _applyToTypes = value;
            }
        }
        /// <summary>
        /// Compares only the first element with "all", ignoring case under the invariant culture. {
        /// "ALL", "cn" } counts as all, while { "cn", "all" } resolves "all" as an ordinary name.
        /// An empty array would throw on element 0, which the parameter validation prevents.
        /// </summary>
        private static bool _TestForAllToken(string[] strings)
        {
            if (String.Compare(strings[0], "all", StringComparison.InvariantCultureIgnoreCase) == 0)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Turns Property names into schema property objects; an unknown name gets a warning and is
        /// skipped, so one bad name does not abort the cmdlet.
        /// </summary>
        private void _LookupProperties()
        {
            Data.ArsConnection connection = GetConnection();
            if (_properties == null)
            {
                return;
            }

            // "all" short-circuits the lookup: the flag is set and the list stays null, so derived
            // code must test the flag before using the list.
            if (_TestForAllToken(_properties))
            {
                _allProperties = true;
                return;
            }

            // A new list is built on each call. For { "cn", "bogus" }, where only cn exists in the
            // schema, it ends with one entry and one warning.
            _propertyList = new List<Data.ArsPropertyObject>();
            foreach (string name in _properties)
            {
                Data.ArsPropertyObject prop = connection.Schema.GetPropertyObject(name);
                if (prop != null)
                {
                    _propertyList.Add(prop);
                }
                else
                {
                    WriteWarning(String.Format("Invalid property name: {0}", name));
                }
            }

        }
        /// <summary>
        /// Same steps as the property lookup, resolving through GetPropertySetObject into
        /// ArsExtendedRightObject entries; on "all" this list is left null.
        /// </summary>
        private void _LookupPropertySets()
        {
            Data.ArsConnection connection = GetConnection();
            if (_propertySets == null)
            {
                return;
            }

            if (_TestForAllToken(_propertySets))
            {
                _allProperties = true;
                return;
            }

            _propertySetList = new List<Data.ArsExtendedRightObject>();
            foreach (string name in _propertySets)
            {
                Data.ArsExtendedRightObject prop = connection.Schema.GetPropertySetObject(name);
                if (prop != null)
                {
                    _propertySetList.Add(prop);
                }
                else
                {
                    WriteWarning(String.Format("Invalid property set name: {0}", name));
                }
            }
        }
        /// <summary>
        /// Resolves ExtendedRight names through the schema's extended-right lookup, warning on and
        /// skipping unknown names.
        /// </summary>
        private void _LookupExtendedRights()
        {
            Data.ArsConnection connection = GetConnection();
            if (_extendedRights == null)
            {
                return;
            }

            if (_TestForAllToken(_extendedRights))
            {
                _allExtendedRights = true;
                return;
            }

            _extendedRightList = new List<Data.ArsExtendedRightObject>();
            foreach (string name in _extendedRights)
            {
                Data.ArsExtendedRightObject prop = connection.Schema.GetExtendedRightObject(name);
                if (prop != null)
                {
                    _extendedRightList.Add(prop);
                }
                else
                {
                    WriteWarning(String.Format("Invalid extended right name: {0}", name));
                }
            }
        }
        /// <summary>
        /// Validated writes share the ArsExtendedRightObject type with extended rights and property
        /// sets, but are found through their own schema lookup.
        /// </summary>
        private void _LookupValidatedWrites()
        {
            Data.ArsConnection connection = GetConnection();
            if (_validatedWrites == null)
            {
                return;
            }

            if (_TestForAllToken(_validatedWrites))
            {
                _allValidatedWrites = true;
                return;
            }

            _validatedWriteList = new List<Data.ArsExtendedRightObject>();
            foreach (string name in _validatedWrites)
            {
                Data.ArsExtendedRightObject prop = connection.Schema.GetValidatedWriteObject(name);
                if (prop != null)
                {
                    _validatedWriteList.Add(prop);
                }
                else
                {
                    WriteWarning(String.Format("Invalid validated write name: {0}", name));
                }
            }
        }
        /// <summary>
        /// ChildType names are resolved as schema classes through GetClassObject.
        /// </summary>
        private void _LookupChildObjects()
        {
            Data.ArsConnection connection = GetConnection();
            if (_childTypes == null)
            {
                return;
            }

            if (_TestForAllToken(_childTypes))
            {
                _allChildTypes = true;
                return;
            }

            _childTypeList = new List<Data.ArsClassObject>();
            foreach (string name in _childTypes)
            {
                Data.ArsClassObject prop = connection.Schema.GetClassObject(name);
                if (prop != null)
                {
                    _childTypeList.Add(prop);
                }
                else
                {
                    WriteWarning(String.Format("Invalid object class name: {0}", name));
                }
            }
        }
        /// <summary>
        /// Uses the same class lookup and warning text as the child-type lookup, so a warning alone
        /// does not show which parameter held the bad name.
        /// </summary>
        private void _LookupApplyToTypes()
        {
            Data.ArsConnection connection = GetConnection();
            if (_applyToTypes == null)
            {
                return;
            }

            if (_TestForAllToken(_applyToTypes))
            {
                _allApplyToTypes = true;
                return;
            }

            _applyToTypeList = new List<Data.ArsClassObject>();
            foreach (string name in _applyToTypes)
            {
                Data.ArsClassObject prop = connection.Schema.GetClassObject(name);
                if (prop != null)
                {
                    _applyToTypeList.Add(prop);
                }
                else
                {
                    WriteWarning(String.Format("Invalid object class name: {0}", name));
                }
            }
        }

        /// <summary>
        /// The six lookups are independent: each fills only its own list or flag, so their order
        /// only affects the order of any warnings.
        /// </summary>
        protected override void BeginProcessing()
        {
            _LookupProperties();
            _LookupPropertySets();
            _LookupExtendedRights();
            _LookupValidatedWrites();
            _LookupChildObjects();
            _LookupApplyToTypes();
        }

    }
}
