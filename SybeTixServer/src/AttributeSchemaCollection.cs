/*
 * Holds AttributeSchema objects keyed by each item's Name and compared with
 * AttributeNameEqualityComparer.IgnoreCase. Every change to the contents passes through one of the
 * four overrides below, so after MakeReadOnly any add, replace, remove or clear throws
 * InvalidOperationException.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace SybeTixServer
{
	/// <summary>
	/// Provides a read-only collection of AttributeSchema objects
	/// </summary>
	public class AttributeSchemaCollection : KeyedCollection<string, AttributeSchema>
	{
		internal AttributeSchemaCollection()
			: base(AttributeNameEqualityComparer.IgnoreCase)
		{
		}

		protected override string GetKeyForItem(AttributeSchema item)
		{
			return item.Name;
		}

		protected override void SetItem(int index, AttributeSchema item)
		{
			CheckReadOnly();
			base.SetItem(index, item);
		}
		protected override void ClearItems()
		{
			CheckReadOnly();
			base.ClearItems();
		}
		protected override void InsertItem(int index, AttributeSchema item)
		{
			CheckReadOnly();
			base.InsertItem(index, item);
		}
		protected override void RemoveItem(int index)
		{
			CheckReadOnly();
			base.RemoveItem(index);
		}

		private void CheckReadOnly()
		{
			if (_isReadOnly)
				throw new System.InvalidOperationException();
		}

		/// <summary>
		/// One-way switch: nothing here resets the flag.
		/// </summary>
		internal void MakeReadOnly()
		{
			_isReadOnly = true;
		}

		internal bool TryGetValue(string name, out AttributeSchema attributeSchema)
		{
			// KeyedCollection builds its lookup dictionary only as items are added, so an empty
			// collection has a null Dictionary and this reports not found.
			IDictionary<string, AttributeSchema> dictionary = Dictionary;
			if (dictionary == null)
			{
				attributeSchema = null;
				return false;
			}
			return dictionary.TryGetValue(name, out attributeSchema);
		}

		// For internal use only
		bool _isReadOnly;
	}
}
