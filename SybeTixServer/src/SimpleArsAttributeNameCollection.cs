/*
 * Stores attribute names as keys of a case-insensitive dictionary whose values are unused, so each
 * name is kept once regardless of case.
 */
using System;
using System.Collections.Generic;

namespace SybeTixServer
{
	/// <summary>
	/// Provides a simple implementation of the <see cref="ArsAttributeNameCollection"/>
	/// abstract base.
	/// </summary>
	public class SimpleArsAttributeNameCollection : ArsAttributeNameCollection
	{
		public override void Add(string name)
		{
			// Setting an existing key keeps the stored spelling: Add("Description") after
			// Add("description") leaves Count at 1 and enumerates "description". A null name
			// throws.
			attributeNames[name] = null;
		}
		public override void Clear()
		{
			attributeNames.Clear();
		}
		public override bool Contains(string name)
		{
			return attributeNames.ContainsKey(name);
		}
		public override void CopyTo(ArsAttributeNameCollection collection)
		{
			// Each name goes through the destination's own Add, so the destination's duplicate
			// rules apply.
			foreach (string attributeName in attributeNames.Keys)
			{
				collection.Add(attributeName);
			}
		}
		public override void CopyTo(string[] destination, int arrayIndex)
		{
			attributeNames.Keys.CopyTo(destination, arrayIndex);
		}
		public override int Count
		{
			get { return attributeNames.Count; }
		}
		public override IEnumerator<string> GetEnumerator()
		{
			IEnumerable<string> names = attributeNames.Keys;
			return names.GetEnumerator();
		}
		public override bool IsReadOnly
		{
			get { return false; }
		}
		public override bool Remove(string name)
		{
			return attributeNames.Remove(name);
		}
		private Dictionary<string, string> attributeNames = new Dictionary<string, string>(AttributeNameEqualityComparer.IgnoreCase);
	}
}
