/*
 * Stores attributes in a dictionary keyed by attribute name and compared with
 * AttributeNameEqualityComparer.IgnoreCase, so each name maps to at most one attribute. Every
 * lookup, removal and copy goes through that map.
 */
using System;
using System.Collections.Generic;

namespace SybeTixServer
{
#pragma warning disable 1591

    public class SimpleArsAttributeCollection : ArsAttributeCollection
    {
        readonly Dictionary<string, ArsAttribute> _attrs = new Dictionary<string, ArsAttribute>(AttributeNameEqualityComparer.IgnoreCase);

        #region ArsAttributeCollection

        #region Methods

        public override void Add(ArsAttribute attribute)
        {
            // This method allows to override previously added values, entries are keyed by the attribute name
            if (attribute == null)
            {
                throw new ArgumentNullException("attribute");
            }

            // A second Add under the same name replaces the first. Adding cn=A and then cn=B
            // leaves Count at 1, and this["cn"] returns B. A null Name makes the dictionary throw
            // ArgumentNullException.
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

        public override void CopyTo(ArsAttributeCollection collection)
        {
            foreach(ArsAttribute attribute in _attrs.Values)
            {
                // The destination receives attribute.Clone() results, not these instances, and its
                // own Add decides how same-named entries are handled.
                collection.Add(attribute.Clone());
            }
        }

        public override void CopyTo(ArsAttribute[] array, int arrayIndex)
        {
            // Throws ArgumentException if the array lacks room for Count items starting at
            // arrayIndex.
            _attrs.Values.CopyTo(array, arrayIndex);
        }

        #endregion


        #region Properties

        public override int Count
        {
            get { return _attrs.Count; }
        }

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
            get
            {
                ArsAttribute attr;
                // TryGetValue leaves attr null for an unknown name, so a miss returns null instead
                // of throwing.
                _attrs.TryGetValue(name, out attr);
                return attr;
            }
        }

        public override bool Remove(string name)
        {
            return _attrs.Remove(name);
        }

        public override string[] GetNames()
        {
            // Returns a fresh array, so editing it does not change the collection. An empty
            // collection yields a zero-length array.
            string[] names = new string[_attrs.Count];
            _attrs.Keys.CopyTo(names, 0);
            return names;
        }

        #endregion

        #endregion
        }

#pragma warning restore 1591

    }
