using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace SybeTixServer
{
    /// <summary>
    /// Represents a collection of attributes indexed by their names.
    /// </summary>
    [DebuggerDisplay("Count = {Count}")]
    [DebuggerTypeProxy(typeof(DebugView))]
    public abstract class ArsAttributeCollection : ICollection<ArsAttribute>
    {
        /// <summary>
        /// Adds an item to this collection.
        /// </summary>
        /// <param name="attribute">
        /// The item to add.
        /// </param>
        public abstract void Add(ArsAttribute attribute);

        /// <summary>
        /// Adds a string attribute to this collection.
        /// </summary>
        /// <param name="name">
        /// The name of the attribute to be added.
        /// </param>
        /// <param name="value">
        /// The value of the attribute to be added.
        /// </param>
        public void Add(string name, string value)
        {
            // The convenience overloads always build the attribute with the Replace operation.
            Add(ArsAttribute.Create(name, value));
        }

        /// <summary>
        /// Adds a Boolean attribute to this collection.
        /// </summary>
        /// <param name="name">
        /// The name of the attribute to be added.
        /// </param>
        /// <param name="value">
        /// The value of the attribute to be added.
        /// </param>
        public void Add(string name, bool value)
        {
            Add(ArsAttribute.Create(name, value));
        }

        /// <summary>
        /// Adds an integer attribute to this collection.
        /// </summary>
        /// <param name="name">
        /// The name of the attribute to be added.
        /// </param>
        /// <param name="value">
        /// The value of the attribute to be added.
        /// </param>
        public void Add(string name, int value)
        {
            Add(ArsAttribute.Create(name, value));
        }

        /// <summary>
        /// Adds a GUID attribute to this collection.
        /// </summary>
        /// <param name="name">
        /// The name of the attribute to be added.
        /// </param>
        /// <param name="value">
        /// The value of the attribute to be added.
        /// </param>
        public void Add(string name, Guid value)
        {
            Add(ArsAttribute.Create(name, value));
        }
        
        /// <summary>
        /// Removes all items from this collection.
        /// </summary>
        public abstract void Clear();

        bool ICollection<ArsAttribute>.Contains(ArsAttribute item)
        {
            if (item == null)
                return false;
            // The lookup is by name through the indexer, so a different instance with the same
            // name and value is still reported as absent; only the very instance held by the
            // collection counts.
            ArsAttribute a = this[item.Name];
            if (a == null)
                return false;
            // Reference identity rather than value equality is the rule here, because attributes
            // do not override Equals and the collection keeps at most one attribute per name.
            return ReferenceEquals(a, item);
        }

        /// <summary>
        /// Returns a value indicating whether this collection contains the attribute with a specified name.
        /// </summary>
        /// <param name="name">
        /// The name of the attribute to locate in this collection.
        /// </param>
        /// <returns>
        /// <c>true</c> if this collection contains the specified attribute, <c>false</c> otherwise.
        /// </returns>
        public abstract bool Contains(string name);

        /// <summary>
        /// Returns an enumerator for this collection.
        /// </summary>
        /// <returns>
        /// An enumerator for this collection.
        /// </returns>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Returns a string value of an attribute with a specified name.
        /// </summary>
        /// <param name="name">
        /// The name of the attribute.
        /// </param>
        /// <returns>
        /// The attribute value, or an empty string if the attribute does not
        /// exist in this collection.
        /// </returns>
        public string GetStringValue(string name)
        {
            ArsAttribute attr = this[name];
            // A missing attribute yields an empty string, the same as a vacant attribute, so
            // callers cannot tell the two cases apart through this method.
            return attr != null ? attr.StringValue : string.Empty;
        }

        /// <summary>
        /// Returns a Boolean value of an attribute with a specified name.
        /// </summary>
        /// <param name="name">
        /// The name of the attribute.
        /// </param>
        /// <returns>
        /// The attribute value.
        /// </returns>
        public bool GetBooleanValue(string name)
        {
            ArsAttribute attr = this[name];
            // A missing attribute reads as false, indistinguishable from one that holds false.
            return attr != null && attr.BooleanValue;
        }

        /// <summary>
        /// Returns an integer value of an attribute with a specified name.
        /// </summary>
        /// <param name="name">
        /// The name of the attribute.
        /// </param>
        /// <returns>
        /// The attribute value, or 0 if the attribute does not exist in this collection.
        /// </returns>
        public int GetIntegerValue(string name)
        {
            ArsAttribute attr = this[name];
            // A missing attribute reads as 0, indistinguishable from one that holds 0.
            return attr != null ? attr.IntegerValue : 0;
        }

        /// <summary>
        /// Returns a nullable GUID value of an attribute with a specified name.
        /// </summary>
        /// <param name="name">
        /// The name of the attribute.
        /// </param>
        /// <returns>
        /// The attribute value.
        /// </returns>
        public Guid? GetGuidValue(string name)
        {
            ArsAttribute attr = this[name];
            // Only a missing attribute gives null; a present but vacant or malformed one gives
            // Guid.Empty through GuidValue.
            if (attr == null)
                return null;
            else
                return attr.GuidValue;
        }
        
        /// <summary>
        /// Copies the items of this collection to a specified array.
        /// </summary>
        /// <param name="array">
        /// The destination array where the items are copied to.
        /// </param>
        /// <param name="arrayIndex">
        /// The zero-based index in <paramref name="array"/> at which copying begins.
        /// </param>
        public abstract void CopyTo(ArsAttribute[] array, int arrayIndex);

        /// <summary>
        /// Copies the items of this collection to a specified collection.
        /// </summary>
        /// <param name="collection">
        /// The destination <see cref="ArsAttributeCollection"/> where the items are copied to.
        /// </param>
        public abstract void CopyTo(ArsAttributeCollection collection);

        /// <summary>
        /// Returns the number of items in this collection.
        /// </summary>
        /// <returns>
        /// The number of items in this collection.
        /// </returns>
        public abstract int Count { get; }
       
        /// <summary>
        /// Returns an enumerator for this collection.
        /// </summary>
        /// <returns>
        /// An enumerator for this collection.
        /// </returns>
        public abstract IEnumerator<ArsAttribute> GetEnumerator();

        /// <summary>
        /// Gets a value indicating whether this collection is read-only.
        /// </summary>
        /// <value>
        /// <c>true</c> if this collection is read-only, <c>false</c> otherwise.
        /// </value>
        public abstract bool IsReadOnly { get; }
        
        /// <summary>
        /// Returns the attribute appearing in this collection with a specified name.
        /// </summary>
        /// <param name="name">
        /// The name of the attribute in question.
        /// </param>
        /// <returns>
        /// The attribute with the specified name.
        /// </returns>
        public abstract ArsAttribute this[string name] { get; }
      
        /// <summary>
        /// Removes an item with specific name from this collection.
        /// </summary>
        /// <param name="name">
        /// The name of the item to remove.
        /// </param>
        /// <returns>
        /// <c>true</c> if the item was found in this collection, <c>false</c> otherwise.
        /// </returns>
        public abstract bool Remove(string name);

        /// <summary>
        /// Removes an item from this collection.
        /// </summary>
        /// <param name="item">
        /// The item to remove.
        /// </param>
        /// <returns>
        /// <c>true</c> if the item was found in this collection, <c>false</c> otherwise.
        /// </returns>
        bool ICollection<ArsAttribute>.Remove(ArsAttribute item)
        {
            // Checking membership by reference first keeps Remove from deleting a different
            // attribute that merely shares the name of the item passed in.
            if (!((ICollection<ArsAttribute>)this).Contains(item))
                return false;
            // The item cannot be null here, since Contains returned false for null.
            return Remove(item.Name);
        }
        
        /// <summary>
        /// Returns an array of strings containing names of the attributes appearing in this collection.
        /// </summary>
        /// <returns>
        /// An array of strings containing names of the attributes appearing in this collection.
        /// </returns>
        public abstract string[] GetNames();

        /// <summary>
        /// Debugger proxy that shows the items as a flat array instead of the collection's internal
        /// fields.
        /// </summary>
        private class DebugView
        {
            private ArsAttributeCollection _collection;

            public DebugView(ArsAttributeCollection collection)
            {
                _collection = collection;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
            private ArsAttribute[] Items
            {
                get
                {
                    // The array is sized from Count before copying, so an implementation whose
                    // CopyTo writes more items than Count reports would throw here.
                    ArsAttribute[] items = new ArsAttribute[_collection.Count];
                    _collection.CopyTo(items, 0);
                    return items;
                }
            }
        }
    }
}
