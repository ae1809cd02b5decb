using System.Management.Automation;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering
{
    /// <summary>
    /// Represents an attribute-equals-value condition that can become an LDAP filter or be matched
    /// client-side against a PowerShell wildcard pattern.
    /// </summary>
    class EqualityCondition : ICondition
    {
        readonly string _attribute;
        readonly object _value;

        public EqualityCondition(string attribute, object value)
        {
            _attribute = attribute;
            _value = value;
        }

        string ICondition.Attribute
        {
            get { return _attribute; }
        }

        LdapFilter ICondition.Filter
        {
            get
            {
                string value = null;
                if (_value != null)
                {
                    value = _value.ToString();

                    // Values that are not strings are upper-cased after ToString, so a bool true
                    // becomes "TRUE", the form LDAP uses for booleans.
                    if (!(_value is string))
                        value = value.ToUpper();
                }

                // A null or empty value becomes a "has no value" test: NOT (attribute = *).
                if (string.IsNullOrEmpty(value))
                {
                    return LdapFilter.Not(LdapFilter.AttributeEqual(_attribute, "*"));
                }
    
                return LdapFilter.AttributeEqual(_attribute, value);
            }
        }

        public bool ContainsPSWildcards()
        {
            string value = _value as string;
            if (value == null)
                return false;
            // True only for a bracket set. For example, "a[bc]" gives true, but "a*" gives false
            // even though it supports wildcards.
            return value.IndexOf('[') != -1 && value.IndexOf(']') != -1;
        }

        public bool SupportsPSWildcards()
        {
            string value = _value as string;
            return !string.IsNullOrEmpty(value) && WildcardPattern.ContainsWildcardCharacters(value);
        }
        
        public bool Match(object input)
        {
            // Values that are not strings are never matched client-side, so they always pass.
            if (!(_value is string))
                return true; //i.e. not supported.
            var value = input as string;
            if (string.IsNullOrEmpty(value))
                return false;
            WildcardPattern pattern = new WildcardPattern(_value as string, WildcardOptions.IgnoreCase);
            return pattern.IsMatch(value);
        }

        public override bool Equals(object obj)
        {
            var other = obj as EqualityCondition;
            if (other == null)
                return false;
            return string.Equals(_attribute, other._attribute)
                   && object.Equals(_value, other._value);
        }

        /// <summary>
        /// Only the attribute is hashed. Equal instances always share an attribute, so this stays
        /// consistent with Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return _attribute.GetHashCode();
        }
    }
}
