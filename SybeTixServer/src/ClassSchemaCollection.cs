/*
 * Keyed collection of ClassSchema objects that mirrors AttributeSchemaCollection: items are keyed
 * by Name through AttributeNameEqualityComparer.IgnoreCase, and every mutation runs CheckReadOnly
 * before the base call, so a frozen collection is never changed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace SybeTixServer
{
	/// <summary>
	/// Provides a collection of class schema objects
	/// </summary>
	public class ClassSchemaCollection : KeyedCollection<string, ClassSchema>
	{
		internal ClassSchemaCollection()
			: base(AttributeNameEqualityComparer.IgnoreCase)
		{
		}
		protected override string GetKeyForItem(ClassSchema item)
		{
			return item.Name;
		}

		protected override void SetItem(int index, ClassSchema item)
		{
			CheckReadOnly();
			base.SetItem(index, item);
		}
		protected override void ClearItems()
		{
			CheckReadOnly();
			base.ClearItems();
		}
		protected override void InsertItem(int index, ClassSchema item)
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
				throw new InvalidOperationException();
		}

		/// <summary>
		/// For internal use only
		/// </summary>
		internal void MakeReadOnly()
		{
			_isReadOnly = true;
		}

		internal bool TryGetValue(string name, out ClassSchema classSchema)
		{
			IDictionary<string, ClassSchema> dictionary = Dictionary;
			// A null name is answered with false here because Dictionary.TryGetValue throws
			// ArgumentNullException on a null key. The dictionary is also null while the
			// collection is still empty.
			if (dictionary == null || name == null)
			{
				classSchema = null;
				return false;
			}
			return dictionary.TryGetValue(name, out classSchema);
		}

		// For internal use only
		bool _isReadOnly;
	}
}
