using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Management.Automation;

namespace SybeTix.ArsPowerShellSnapIn.Common
{
    /// <summary>
    /// Represents a directory attribute.
    /// </summary>
    public class ArsDirectoryAttribute
    {
        private string _name;
        private object _value;
        private bool _explicit;

        public ArsDirectoryAttribute(string name, object value)
        {
            _name = name;
            _value = value;
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public object Value
        {
            get { return _value; }
            set { _value = value; }
        }

        public bool Explicit
        {
            get { return _explicit; }
            set { _explicit = value; }
        }
    }

    /// <summary>
    /// Attribute map keyed by name, ignoring case. A value set through SetExplicit cannot be
    /// overwritten by a later Set.
    /// </summary>
    public class ArsPropertyCollection : IEnumerable<ArsDirectoryAttribute>, ICloneable
    {
        private Dictionary<string, ArsDirectoryAttribute> _attributeMap;

        /// <summary>
        /// The constructor.
        /// </summary>
        public ArsPropertyCollection()
        {
            _attributeMap = new Dictionary<string, ArsDirectoryAttribute>(StringComparer.InvariantCultureIgnoreCase);
        }

        private ArsPropertyCollection(ArsPropertyCollection propertyCollection)
        {
            // The copy has its own ArsDirectoryAttribute objects, so Set or SetExplicit on one
            // collection does not change the other.
            _attributeMap = propertyCollection._attributeMap.ToDictionary(
                pair => pair.Key,
                pair => new ArsDirectoryAttribute(pair.Value.Name, pair.Value.Value) { Explicit = pair.Value.Explicit },
                StringComparer.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Set an attribute value explicitly.
        /// This value will not be overridden by the values of similiarly named templates.
        /// </summary>
        /// <param name="attributeName">Attribute name.</param>
        /// <param name="attributeValue">Attribute value.</param>
        public void SetExplicit(string attributeName, object attributeValue)
        {
            // An "anr" value of "*" is ignored and nothing is stored. Any other anr value must be
            // a string, or the cast throws.
            if (string.Equals(attributeName, "anr", StringComparison.CurrentCultureIgnoreCase))
            {
                var anr = (string)attributeValue;

                if (anr == "*")
                    return;
            }
            
            ArsDirectoryAttribute attribute;

            if (_attributeMap.TryGetValue(attributeName, out attribute))
            {
                attribute.Value = attributeValue;
                attribute.Explicit = true;
            }
            else
            {
                attribute = new ArsDirectoryAttribute(attributeName, attributeValue) { Explicit = true };
                _attributeMap.Add(attributeName, attribute);
            }
        }

        /// <summary>
        /// Set an attribute value.
        /// If the attribute already has a value assigned, it will be overridden.
        /// But if it has been in the collection with an explicitly set value, the assignment has no effect.
        /// </summary>
        /// <param name="attributeName">Attribute name.</param>
        /// <param name="attributeValue">Attribute value.</param>
        public void Set(string attributeName, object attributeValue)
        {
            ArsDirectoryAttribute attribute;

            if (_attributeMap.TryGetValue(attributeName, out attribute))
            {
                if (!attribute.Explicit)
                    attribute.Value = attributeValue;
            }
            else
            {
                attribute = new ArsDirectoryAttribute(attributeName, attributeValue);
                _attributeMap.Add(attributeName, attribute);
            }
        }

        /// <summary>
        /// Sets attributes from a hash table.
        /// </summary>
        /// <param name="input">The hash table.</param>
        public void BatchSet(object input)
        {
            // Accepts either a Hashtable or a PSObject that wraps one. Any other input is ignored
            // without error. Entries whose key is not a non-empty string are skipped.
            Hashtable attrs = input as Hashtable;
            if (attrs == null)
            {
                PSObject pso = input as PSObject;
                if (pso != null)
                {
                    attrs = pso.ImmediateBaseObject as Hashtable;
                }
            }

            if (attrs == null)
                return;

            foreach (DictionaryEntry item in attrs)
            {
                string attributeName = item.Key as string;
                if (!String.IsNullOrEmpty(attributeName))
                {
                    this.Set(attributeName, item.Value);
                }
            }
        }

        /// <summary>
        /// An unknown name gives a new attribute with a null value, not null. That attribute is not
        /// added to the map.
        /// </summary>
        public ArsDirectoryAttribute Get(string attributeName)
        {
            ArsDirectoryAttribute attribute;
            if (!_attributeMap.TryGetValue(attributeName, out attribute))
                attribute = new ArsDirectoryAttribute(attributeName, null);
            return attribute;
        }

        public bool Contains(string attributeName)
        {
            return _attributeMap.ContainsKey(attributeName);
        }

        public string[] AttributeNames
        {
            get
            {
                var result = new string[Count];
                _attributeMap.Keys.CopyTo(result, 0);
                return result;
            }
        }

        public int Count
        {
            get { return _attributeMap.Count; }
        }

        /// <summary>
        /// Searches for any PowerShell wildcard characters in the attribute values.
        /// </summary>
        /// <returns>Returns True if a value contains wildcards.</returns>
        public bool ContainsPSWildcards()
        {
            foreach (ArsDirectoryAttribute item in this)
            {
                var strValue = item.Value as string;
                if (strValue != null)
                {
                    if (strValue.IndexOfAny(new[] { '[', ']' }) > -1)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public IEnumerator<ArsDirectoryAttribute> GetEnumerator()
        {
            foreach (var item in _attributeMap)
            {
                yield return item.Value;
            }
        }

        public object Clone()
        {
            return new ArsPropertyCollection(this);
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
