/*
 * EmptyArsAttributeCollection.cs - provides a read-only object that represents an empty ARS attribute collection
 */

using System;
using System.Collections.Generic;

namespace SybeTixServer
{
	public class EmptyArsAttributeCollection : ArsAttributeCollection
	{
		private EmptyArsAttributeCollection()
		{
		}

		/// <summary>
		/// Adding is refused with NotSupportedException, which is what keeps the shared instance
		/// permanently empty.
		/// </summary>
		public override void Add(ArsAttribute attribute)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Clear returns quietly instead of throwing, because there is nothing to remove.
		/// </summary>
		public override void Clear()
		{
			// Nothing to do
		}

		public override bool Contains(string name)
		{
			return false;
		}

		/// <summary>
		/// Copying adds nothing to the target, so the target's existing entries stay as they were.
		/// </summary>
		public override void CopyTo(ArsAttributeCollection collection)
		{
			// Nothing to do
		}

        public override void CopyTo(ArsAttribute[] array, int arrayIndex)
		{
			// Nothing to do
		}

		public override int Count
		{
			get { return 0; }
		}
		
		/// <summary>
		/// A shared empty array is enumerated through its IEnumerable&lt;T&gt; interface, so the
		/// enumerator yields no items.
		/// </summary>
		public override IEnumerator<ArsAttribute> GetEnumerator()
		{
            IEnumerable<ArsAttribute> enumerable = EmptyArray<ArsAttribute>.Instance;
			return enumerable.GetEnumerator();
		}

		public override bool IsReadOnly
		{
			get { return true; }
		}

		/// <summary>
		/// Every name gives null, which matches Contains always returning false.
		/// </summary>
		public override ArsAttribute this[string name]
		{
			get { return null; }
		}

		public override bool Remove(string name)
		{
			return false;
		}

		public override string[] GetNames()
		{
			return EmptyArray<string>.Instance;
		}

		public static readonly EmptyArsAttributeCollection Instance = new EmptyArsAttributeCollection();
	}
} // SybeTixServer
