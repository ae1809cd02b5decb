/*
 * SimpleArsAttributeCollection.cs - defines a simple collection of ARS attribute objects
 */

using System;
using System.Collections.Generic;

namespace SybeTixServer
{
    public class SimpleArsAttributeCollection : ArsAttributeCollection
    {
        /// <summary>
        /// Entries are keyed by attribute name using AttributeNameEqualityComparer.IgnoreCase, and
        /// every lookup goes through that comparer.
        /// </summary>
        private Dictionary<string, ArsAttribute> _attrs = new Dictionary<string, ArsAttribute>(AttributeNameEqualityComparer.IgnoreCase);

        public SimpleArsAttributeCollection()
            : base()
        {
        }

        /// <summary>
        /// Assigns through the indexer, so adding a second attribute under an equal name replaces
        /// the first instead of throwing. A null attribute throws ArgumentNullException.
        /// </summary>
        public override void Add(ArsAttribute attribute)
        {
            if (attribute == null)
                throw new ArgumentNullException("attribute");

            _attrs[attribute.Name] = attribute;
        }

        public override void Clear()
        {
            _attrs.Clear();
        }

        public override bool Contains(string name)
        {
            return _attrs.ContainsKey(name);
        }

        /// <summary>
        /// Adds a clone of each attribute, so source and target never share attribute objects.
        /// Duplicate handling is left to the target's Add, which for this class means replacement.
        /// </summary>
        public override void CopyTo(ArsAttributeCollection collection)
        {
            foreach (ArsAttribute attr in _attrs.Values)
            {
                collection.Add(attr.Clone());
            }
        }

        /// <summary>
        /// Copies references, not clones. Dictionary's value collection throws for a null array, a
        /// negative index or too little room after arrayIndex.
        /// </summary>
        public override void CopyTo(ArsAttribute[] array, int arrayIndex)
        {
            _attrs.Values.CopyTo(array, arrayIndex);
        }

        public override int Count
        {
            get { return _attrs.Count; }
        }

        /// <summary>
        /// Follows the dictionary's internal ordering. Changing the collection during enumeration
        /// makes the enumerator throw InvalidOperationException.
        /// </summary>
        public override IEnumerator<ArsAttribute> GetEnumerator()
        {
            return _attrs.Values.GetEnumerator();
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        public override ArsAttribute this[string name]
        {
            // A missing name yields null instead of KeyNotFoundException. A null name still throws
            // ArgumentNullException from the dictionary.
            get
            {
                ArsAttribute attr;
                _attrs.TryGetValue(name, out attr);
                return attr;
            }
        }

        public override bool Remove(string name)
        {
            return _attrs.Remove(name);
        }

        /// <summary>
        /// Returns a new array sized to Count, so callers can modify it without touching the stored
        /// keys.
        /// </summary>
        public override string[] GetNames()
        {
            string[] array = new string[_attrs.Count];
            _attrs.Keys.CopyTo(array, 0);
            return array;
        }
    }
}
