/*
 * Keeps a case-insensitive list of unique strings in insertion order, where each string is also
 * its own key. MakeReadOnly freezes the collection for good, and every mutating override checks
 * that flag before changing anything. AttributeNameCollection reads an empty collection as "all
 * attributes".
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace SybeTixServer.Common.Services
{
    public abstract class UniqueStringCollection : KeyedCollection<string, string>, ICollection<string>
    {
        /// <summary>
        /// Starts false and is never reset, so after MakeReadOnly each insert, set, remove or clear
        /// goes to ExceptionHelpers.ThrowReadOnlyCollection before the base change runs.
        /// </summary>
        private bool _isReadOnly;

        // Note that the collection is case-insensitive.
        internal UniqueStringCollection() : base(StringComparer.InvariantCultureIgnoreCase)
        {
        }

        internal void MakeReadOnly()
        {
            _isReadOnly = true;
        }

        bool ICollection<string>.IsReadOnly
        {
            get { return _isReadOnly; }
        }

        bool ICollection<string>.Contains(string e)
        {
            return Contains(e);
        }

        bool ICollection<string>.Remove(string e)
        {
            return Remove(e);
        }

        protected override string GetKeyForItem(string item)
        {
            return item;
        }

        /// <summary>
        /// Nulls are rejected because the item doubles as its key. Adding "cn" after "CN" is a
        /// duplicate key, and the base KeyedCollection rejects it with ArgumentException.
        /// </summary>
        protected override void InsertItem(int index, string item)
        {
            if (_isReadOnly)
                ExceptionHelpers.ThrowReadOnlyCollection();
            ExceptionHelpers.ThrowIfNull(item, nameof(item));
            base.InsertItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            if (_isReadOnly)
                ExceptionHelpers.ThrowReadOnlyCollection();
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            if (_isReadOnly)
                ExceptionHelpers.ThrowReadOnlyCollection();
            base.ClearItems();
        }

        protected override void SetItem(int index, string item)
        {
            if (_isReadOnly)
                ExceptionHelpers.ThrowReadOnlyCollection();
            ExceptionHelpers.ThrowIfNull(item, nameof(item));
            base.SetItem(index, item);
        }
    }

    /// <summary>Represents a collection of attribute names.</summary>
    public class AttributeNameCollection : UniqueStringCollection
    {
        /// <summary>Creates a new instance.</summary>
        public AttributeNameCollection()
        {
        }

        /// <summary>Indicates that all attributes must be considered in an operation.</summary>
        [System.Xml.Serialization.XmlIgnore()]
        public bool AllAttributes
        {
            // An empty collection, such as a fresh instance, means all attributes, so adding one
            // name narrows the selection to that name.
            get { return (Count == 0); }
        }
    }
}
