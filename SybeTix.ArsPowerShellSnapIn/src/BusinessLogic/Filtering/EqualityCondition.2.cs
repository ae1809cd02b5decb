/*
 * Represents an attribute-equals-value test that can be applied in two ways: as an LDAP filter
 * sent to the directory, or as a case-insensitive PowerShell wildcard match on returned values.
 * ConditionCollection decides which applies to each condition by asking SupportsPSWildcards and
 * ContainsPSWildcards.
 */
using System.Management.Automation;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering
{
    internal class EqualityCondition : ICondition
    {
        private readonly string _attribute;
        private readonly object _value;

        public EqualityCondition(string attribute, object value)
        {
            _attribute = attribute;
            _value = value;
        }

        #region Implementation of ICondition

        string ICondition.Attribute
        {
            get
            {
                return _attribute;
            }
        }

        LdapFilter ICondition.Filter
        {
            get
            {
                // Booleans become the LDAP TRUE/FALSE literals, and false also matches objects
                // that lack the attribute entirely.
                if(_value is bool)
                {
                    bool boolValue = (bool)_value;

                    if(boolValue == false)
                    {
                        // emulating
                        //
                        // (|(some-bool-attr=FALSE)(!(some-bool-attr=*)))
                        return LdapFilter.Or(
                            LdapFilter.AttributeEqual(_attribute, "FALSE"),
                            LdapFilter.Not(LdapFilter.AttributeEqual(_attribute, "*")));
                    }

                    return LdapFilter.AttributeEqual(_attribute, "TRUE");
                }

                string value = null;
                if(_value != null)
                {
                    value = _value.ToString();
                    
                    // Example: a non-string value whose ToString gives "abc" is sent as ABC, while
                    // a string value keeps its case.
                    if(!(_value is string))
                    {
                        // attributes are case-insensitive (with exceptions) and case may differ
                        // convert to uppercase as it is the most safe option
                        value = value.ToUpper();
                    }
                }

                // Null or empty values become (!(attr=*)), so an empty value means the attribute
                // is not set.
                if(string.IsNullOrEmpty(value))
                {
                    return LdapFilter.Not(LdapFilter.AttributeEqual(_attribute, "*"));
                }

                return LdapFilter.AttributeEqual(_attribute, value);
            }
        }

        public bool ContainsPSWildcards()
        {
            var valueString = _value as string;

            if(valueString == null)
            {
                // not a string, no wildcards
                return false;
            }

            // Only a pair of brackets counts here, not * or ?. For example, "ab*" supports
            // wildcards but does not contain them, so Auto mode keeps it in the LDAP filter, while
            // "a[bc]" is matched in PowerShell.
            return valueString.IndexOf('[') != -1 && valueString.IndexOf(']') != -1;
        }

        public bool SupportsPSWildcards()
        {
            var valueString = _value as string;

            return !string.IsNullOrEmpty(valueString) && WildcardPattern.ContainsWildcardCharacters(valueString);
        }

        public bool Match(object input)
        {
            // Non-string values are handled entirely by the LDAP filter, so every input passes.
            if(!(_value is string))
            {
                return true;
            }

            var str = input as string;

            if(string.IsNullOrEmpty(str))
            {
                return false;
            }

            var pattern = new WildcardPattern(_value as string, WildcardOptions.IgnoreCase);

            return pattern.IsMatch(str);
        }

        public override bool Equals(object obj)
        {
            var other = obj as EqualityCondition;

            if(other == null)
            {
                return false;
            }

            return string.Equals(_attribute, other._attribute) &&
                   object.Equals(_value, other._value);
        }

        /// <summary>
        /// Hashing only the attribute stays consistent with Equals, which requires equal
        /// attributes; Equals compares names case-sensitively and values with object.Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return _attribute.GetHashCode();
        }

        #endregion
    }
}
