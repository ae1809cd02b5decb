/*
 * A filter tree for workflow object searches that XmlSerializer can write under a fixed root
 * element and namespace. Leaf nodes hold a name, an operator and an optional value, and are
 * flagged when they test an attribute. Composite and Not nodes hold subfilters instead. Factory
 * methods build each shape, ConvertFromLdapFilter copies an LdapFilter tree recursively, and Clone
 * copies the tree node by node.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace SybeTixServer.Common.Services {
    [XmlRoot("WorkflowObjectFilter", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public sealed class WorkflowObjectFilter {
        public WorkflowObjectFilter() {
        }

        public static WorkflowObjectFilter CreatePresent(String name) {
            return new WorkflowObjectFilter() { _name = name, _operator = WorkflowObjectFilterOperator.Present };
        }

        /// <summary>
        /// A presence test carries only a name and an operator. The attribute variant also sets the
        /// flag that XML writes as isAttribute.
        /// </summary>
        public static WorkflowObjectFilter CreateAttributePresent(String name) {
            return new WorkflowObjectFilter() { _name = name, _operator = WorkflowObjectFilterOperator.Present, _isAttributeFilter = true };
        }

        public static WorkflowObjectFilter CreateComparison(String name, WorkflowObjectFilterOperator op, Object value) {
            return new WorkflowObjectFilter() { _name = name, _operator = op, _value = value };
        }

        public static WorkflowObjectFilter CreateAttributeComparison(String name, WorkflowObjectFilterOperator op, Object value) {
            return new WorkflowObjectFilter() { _name = name, _operator = op, _value = value, _isAttributeFilter = true };
        }

        /// <summary>
        /// A composite node has no name or value; the operator applies to its subfilters. Calling
        /// it with no subfilters gives a zero-length array through params.
        /// </summary>
        public static WorkflowObjectFilter CreateComposite(WorkflowObjectFilterOperator op, params WorkflowObjectFilter[] subfilters) {
            return new WorkflowObjectFilter() { _operator = op, _subfilters = subfilters };
        }

        public static WorkflowObjectFilter CreateNotFilter(WorkflowObjectFilter subfilter) {
            return new WorkflowObjectFilter() { _operator = WorkflowObjectFilterOperator.Not, _subfilters = new WorkflowObjectFilter[] { subfilter } };
        }

        /// <summary>
        /// The operator is cast numerically, so both operator enums must keep matching values.
        /// Subfilters convert recursively. A null LdapFilter subfilter list leaves the result with
        /// the empty array it started with.
        /// </summary>
        public static WorkflowObjectFilter ConvertFromLdapFilter(LdapFilter ldapFilter) {
            var result = new WorkflowObjectFilter();
            result.Name = ldapFilter.Name;
            result.Operator = (WorkflowObjectFilterOperator)ldapFilter.Operator;
            result.Value = ldapFilter.Value;
            if (ldapFilter.Subfilters != null) {
                result.Subfilters = new WorkflowObjectFilter[ldapFilter.Subfilters.Count];
                for (int i = 0; i < ldapFilter.Subfilters.Count; ++i) {
                    result.Subfilters[i] = ConvertFromLdapFilter(ldapFilter.Subfilters[i]);
                }
            }
            return result;
        }

        [XmlAttribute("operator")]
        public WorkflowObjectFilterOperator Operator {
            get { return _operator; }
            set { _operator = value; }
        }

        [XmlAttribute("name")]
        public String Name {
            get { return _name; }
            set { _name = value; }
        }

        [XmlAttribute("isAttribute")]
        public bool IsAttributeFilter {
            get { return _isAttributeFilter; }
            set { _isAttributeFilter = value; }
        }

        /// <summary>
        /// Value itself is not serialized. Only strings and DateTimes reach XML, through the
        /// stringValue and dateTimeValue attributes. Any other value type writes neither attribute
        /// and does not survive an XML round trip.
        /// </summary>
        [XmlIgnore]
        public Object Value {
            get { return _value; }
            set { _value = value; }
        }

        /// <summary>
        /// The getter returns null when the value is not a string, so the attribute is left out of
        /// XML. The setter stores the string as the value.
        /// </summary>
        [XmlAttribute("stringValue")]
        public String StringValue {
            get { return _value as String; }
            set { _value = value; }
        }

        [XmlAttribute("dateTimeValue")]
        public String DateTimeStringValue {
            // A DateTime is formatted in UTC mode, so a local time is converted to UTC first. The
            // setter parses in UTC mode, and null clears the value.
            get {
                if (_value is DateTime)
                    return System.Xml.XmlConvert.ToString((DateTime)_value, System.Xml.XmlDateTimeSerializationMode.Utc);
                return null;
            }
            set {
                if (value == null)
                    _value = null;
                else
                    _value = System.Xml.XmlConvert.ToDateTime(value, System.Xml.XmlDateTimeSerializationMode.Utc);
            }
        }

        [XmlElement("Subfilter")]
        public WorkflowObjectFilter[] Subfilters {
            get { return _subfilters; }
            // Null becomes the shared empty array, so code such as Clone can read Length without a
            // null check.
            set {
                _subfilters = value;
                if (value == null)
                    _subfilters = EmptyArray<WorkflowObjectFilter>.Instance;
            }
        }

        /// <summary>
        /// Value is copied by reference, not cloned. Each subfilter is cloned recursively, so every
        /// entry in the array must be non-null.
        /// </summary>
        public WorkflowObjectFilter Clone() {
            WorkflowObjectFilter result = new WorkflowObjectFilter();
            result._operator = this._operator;
            result._name = this._name;
            result._isAttributeFilter = this._isAttributeFilter;
            result._value = this._value;
            result._subfilters = new WorkflowObjectFilter[this._subfilters.Length];
            for (int i = 0; i < this._subfilters.Length; ++i) {
                result._subfilters[i] = this._subfilters[i].Clone();
            }
            return result;
        }

        #region private
        private WorkflowObjectFilterOperator _operator;
        private string _name;
        private object _value;
        private bool _isAttributeFilter = false;
        /// <summary>
        /// Starts as the shared empty array rather than null, the same rule the Subfilters setter
        /// enforces.
        /// </summary>
        private WorkflowObjectFilter[] _subfilters = EmptyArray<WorkflowObjectFilter>.Instance;
        #endregion
    }
}
