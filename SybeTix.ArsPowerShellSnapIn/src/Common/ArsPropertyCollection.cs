using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Management.Automation;

namespace SybeTix.ArsPowerShellSnapIn.Common
{
    /// <summary>
    ///     Represents a named directory attribute and its value.
    /// </summary>
    public class ArsDirectoryAttribute
    {
        private string _name;
        private object _value;
        private bool _explicit;

        /// <summary>
        ///     Initializes a new instance of the <see cref="ArsDirectoryAttribute"/> class
        ///     using specified name and value.
        /// </summary>
        /// <param name="name">
        ///     The name of an attribute.
        /// </param>
        /// <param name="value">
        ///     The value of an attribute.
        /// </param>
        public ArsDirectoryAttribute(string name, object value)
        {
            _name = name;
            _value = value;
        }

        /// <summary>
        ///     Gets or sets specified name.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        ///     Gets or sets specified value of an attribute.
        /// </summary>
        public object Value
        {
            get { return _value; }
            set { _value = value; }
        }

        /// <summary>
        ///     Gets or sets a flag that indicates whether to set an explicit value.
        /// </summary>
        public bool Explicit
        {
            get { return _explicit; }
            set { _explicit = value; }
        }
    }

    /// <summary>
    ///     Stores and retrieves lists of object attributes.
    /// </summary>
    public class ArsPropertyCollection : IEnumerable<ArsDirectoryAttribute>, ICloneable
    {
        private readonly Dictionary<string, ArsDirectoryAttribute> _attributeMap;

        /// <summary>
        ///     Creates an instance of the <see cref="ArsPropertyCollection"/> class.
        /// </summary>
        public ArsPropertyCollection()
        {
            // Names are compared without regard to case, so "Mail" and "mail" map to one entry,
            // which keeps the casing of its first insertion.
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
        ///     Explicitly specifies the new value for the attribute.
        ///     The explicit value can only be changed with another explicit Set.
        /// </summary>
        public void SetExplicit(string attributeName, object attributeValue)
        {
            // An anr value of "*" is dropped without being stored, and any anr value already set
            // stays as it was.
            if (string.Equals(attributeName, "anr", StringComparison.CurrentCultureIgnoreCase))
            {
                var anrValue = (string)attributeValue;
                if (anrValue == "*")
                {
                    return;
                }
            }

            ArsDirectoryAttribute item;
            // An existing entry is updated in place and becomes explicit, whatever it was before.
            if (_attributeMap.TryGetValue(attributeName, out item))
            {
                item.Value = attributeValue;
                item.Explicit = true;
                return;
            }

            item = new ArsDirectoryAttribute(attributeName, attributeValue);
            item.Explicit = true;
            _attributeMap.Add(attributeName, item);
        }

        /// <summary>
        ///     Specifies a new value for the attribute.
        ///     Explicit values cannot be changed, unless it uses SetExplicit.
        /// </summary>
        public void Set(string attributeName, object attributeValue)
        {
            ArsDirectoryAttribute item;
            if (_attributeMap.TryGetValue(attributeName, out item))
            {
                // A plain Set never overrides an explicit value, and it gives no sign that the
                // value was ignored. Example: after SetExplicit("mail", "a"), a call to
                // Set("mail", "b") leaves "a".
                if (!item.Explicit)
                {
                    item.Value = attributeValue;
                }
            }
            else
            {
                item = new ArsDirectoryAttribute(attributeName, attributeValue);
                _attributeMap.Add(attributeName, item);
            }
        }

        /// <summary>
        ///     Specifies a new value for the attribute. This assignment is performed
        ///     in batch mode, taking specified input as an assignment table. All explicit
        ///     values cannot be changed.
        /// </summary>
        public void BatchSet(object input)
        {
            // Only a Hashtable, or a PSObject wrapping one, is accepted; any other input is
            // ignored without error.
            var hashTable = input as Hashtable;
            if (hashTable == null)
            {
                var psObject = input as PSObject;
                if (psObject != null)
                {
                    hashTable = psObject.ImmediateBaseObject as Hashtable;
                }
            }
            if (hashTable == null)
            {
                return;
            }

            foreach (DictionaryEntry entry in hashTable)
            {
                // Keys that are not strings, or are empty, are skipped. Because each value goes
                // through Set, explicit values win over the table.
                var key = entry.Key as string;
                if (string.IsNullOrEmpty(key) == false)
                {
                    Set(key, entry.Value);
                }
            }
        }

        /// <summary>
        ///     Gets the object specified by the attribute. The ADSI attribute type is
        ///     specified by the attributeName parameter.
        /// </summary>
        /// <param name="attributeName">
        ///     The name of the attribute.
        /// </param>
        /// <returns>
        ///     The object specified by the attributeName parameter.
        /// </returns>
        public ArsDirectoryAttribute Get(string attributeName)
        {
            ArsDirectoryAttribute attribute = null;
            if (!_attributeMap.TryGetValue(attributeName, out attribute))
            {
                // Get never returns null. A missing name gives a fresh attribute with a null value
                // that is not added to the collection, so setting its Value does not change the
                // collection.
                attribute = new ArsDirectoryAttribute(attributeName, null);
            }

            return attribute;
        }

        /// <summary>
        ///     Determines whether an attribute with a given name is contained
        ///     in the collection.
        /// </summary>
        /// <param name="attributeName">
        ///     The name of the attribute.
        /// </param>
        /// <returns>
        ///     true, if the collection contains an attribute with the given name,
        ///     false - otherwise.
        /// </returns>
        public bool Contains(string attributeName)
        {
            return _attributeMap.ContainsKey(attributeName);
        }

        /// <summary>
        ///     Returns a list of all property names that are in the 
        ///     property cache.
        /// </summary>
        /// <returns>
        ///     A list of all property names that are in the 
        ///     property cache.
        /// </returns>
        public string[] AttributeNames
        {
            get
            {
                var result = new string[Count];
                _attributeMap.Keys.CopyTo(result, 0);

                return result;
            }
        }

        /// <summary>
        ///     Gets the number of attributes contained in the collection.
        /// </summary>
        public int Count
        {
            get { return _attributeMap.Count; }
        }

        /// <summary>
        ///     Checks if any valued attribute property contains PowerShell globbing wildcards. 
        ///     This check allows to detect potential problems early in code.
        /// </summary>
        /// <returns>
        ///     <c>true</c> if any attributes value contains any wildcards, otherwise <c>false</c>.
        /// </returns>
        public bool ContainsPSWildcards()
        {
            foreach (var prop in this)
            {
                var value = prop.Value as string;
                if (value != null)
                {
                    // Only '[' and ']' are checked; '*' and '?' are not treated as wildcards here.
                    // Example: "Sales[1]" returns true, "Sales*" returns false. Values that are
                    // not strings are ignored.
                    if (value.IndexOfAny(new[] { '[', ']' }) > -1)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        ///     Returns an enumerator that iterates through the collection..
        /// </summary>
        /// <returns>
        ///     A <see cref="IEnumerator{ArsDirectoryAttribute}"/> object that can be 
        ///     used to iterate through the collection.
        /// </returns>
        public IEnumerator<ArsDirectoryAttribute> GetEnumerator()
        {
            // Enumeration follows the dictionary's order, which is not guaranteed to be insertion
            // order.
            return _attributeMap.Select(pair => pair.Value).GetEnumerator();
        }

        /// <summary>
        ///     Creates new collection using specified prototype.
        /// </summary>
        /// <returns>
        ///     A new <see cref="ArsPropertyCollection"/> object that duplicates current
        ///     state of the collection.
        /// </returns>
        public object Clone()
        {
            return new ArsPropertyCollection(this);
        }

        /// <summary>
        ///     Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>
        ///     A <see cref="IEnumerator"/> object that can be used to iterate through the collection.
        /// </returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
