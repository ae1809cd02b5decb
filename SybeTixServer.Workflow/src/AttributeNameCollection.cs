/*
 * Keeps a set of strings in which each value is its own key, compared case-insensitively with the
 * invariant culture, so adding a name that differs from an existing one only in case throws as a
 * duplicate. An internal switch freezes the collection: after MakeReadOnly, every insert, remove,
 * set or clear goes first to ExceptionHelpers.ThrowReadOnlyCollection. AttributeNameCollection
 * adds a derived flag that reads an empty list as meaning all attributes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace SybeTixServer.Workflow
{
	public abstract class UniqueStringCollection : KeyedCollection<string, string>, ICollection<string>
	{
		private bool _isReadOnly;

		internal UniqueStringCollection()
			: base(StringComparer.InvariantCultureIgnoreCase)
		{
		}

		/// <summary>
		/// This switch only goes one way; no member sets the flag back to false.
		/// </summary>
		internal void MakeReadOnly()
		{
			_isReadOnly = true;
		}

		protected override string GetKeyForItem(string item)
		{
			return item;
		}

		protected override void InsertItem(int index, string item)
		{
			if (_isReadOnly)
			{
				ExceptionHelpers.ThrowReadOnlyCollection();
			}

			ExceptionHelpers.ThrowIfNull(item, "item");
			base.InsertItem(index, item);
		}

		protected override void RemoveItem(int index)
		{
			if (_isReadOnly)
			{
				ExceptionHelpers.ThrowReadOnlyCollection();
			}

			base.RemoveItem(index);
		}

		protected override void ClearItems()
		{
			if (_isReadOnly)
			{
				ExceptionHelpers.ThrowReadOnlyCollection();
			}

			base.ClearItems();
		}

		protected override void SetItem(int index, string item)
		{
			if (_isReadOnly)
			{
				ExceptionHelpers.ThrowReadOnlyCollection();
			}

			ExceptionHelpers.ThrowIfNull(item, "item");
			base.SetItem(index, item);
		}

		/// <summary>
		/// Explicit implementation, so callers holding the collection as ICollection&lt;string&gt;
		/// see the frozen state.
		/// </summary>
		bool ICollection<string>.IsReadOnly
		{
			get { return _isReadOnly; }
		}

		/// <summary>
		/// Resolves to the key lookup of KeyedCollection, so matching ignores case: with "Name"
		/// stored, Contains("NAME") is true.
		/// </summary>
		bool ICollection<string>.Contains(string e)
		{
			return this.Contains(e);
		}

		/// <summary>
		/// Also resolves to removal by key, so it removes a stored entry that differs only in case.
		/// </summary>
		bool ICollection<string>.Remove(string e)
		{
			return this.Remove(e);
		}
	}

	public class AttributeNameCollection : UniqueStringCollection
	{
		[XmlIgnore]
		public bool AllAttributes
		{
			get
			{
				// Zero names stands for every attribute, and XmlIgnore keeps this derived flag out
				// of the serialized output.
				return this.Count == 0;
			}
		}
	}
}
