/*
 * EmptyArsControlCollection.cs - provides a read-only object that represents an empty ARS control collection
 */

using System;
using System.Collections.Generic;

namespace SybeTixServer
{
	/// <summary>
	/// Shared empty control collection, reachable only through Instance because the constructor is
	/// private. Add throws NotSupportedException, while Remove, Clear and both CopyTo overloads
	/// succeed and do nothing.
	/// </summary>
	public class EmptyArsControlCollection : ArsControlCollection
	{
		private EmptyArsControlCollection()
		{
		}
		
		public override void Add(ArsControl control)
		{
			throw new NotSupportedException();
		}

		public override bool Remove(string name)
		{
			return false;
		}

		/// <summary>
		/// Every name gives null without any lookup, which is consistent with Count being zero.
		/// </summary>
		public override ArsControl this[string name]
		{
			get { return null; }
		}
		
		public override int Count
		{
			get { return 0; }
		}
		
		public override void CopyTo(ArsControlCollection destination)
		{
			// Nothing to do
		}
		
		public override void Clear()
		{
			// Nothing to do
		}

		public override bool Contains(string name)
		{
			return false;
		}

		public override void CopyTo(ArsControl[] array, int arrayIndex)
		{
			// Nothing to do
		}

		public override bool IsReadOnly
		{
			get { return true; }
		}

		/// <summary>
		/// Enumerates a shared empty array through its IEnumerable&lt;T&gt; interface, so the loop
		/// body never runs.
		/// </summary>
		public override IEnumerator<ArsControl> GetEnumerator()
		{
			IEnumerable<ArsControl> enumerable = EmptyArray<ArsControl>.Instance;
			return enumerable.GetEnumerator();
		}

		public static readonly EmptyArsControlCollection Instance = new EmptyArsControlCollection();
	}
} // SybeTixServer
