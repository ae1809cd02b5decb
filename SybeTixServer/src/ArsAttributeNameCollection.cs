using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace SybeTixServer
{
	/// <summary>
	/// Represents a collection of ARS attribute names in a generic way.
	/// </summary>
	/// <remarks>
	/// This type supports storage and enumeration of attribute names. The storage
	/// is not defined by this type, it is implementation-specific. 
	/// 
	/// An instance of the <see cref="ArsAttributeNameCollection"/> type supports
	/// attribute names of type <see cref="String"/> as enumeration results. It also
	/// limits the names to case-insensitive uniqueness, so that only one instance
	/// of a given case-insensitive name is allowed in the collection. For example,
	/// the name "description" has the same effect as the name "Description" and
	/// thus these names are considered equal by this comparer.
	/// </remarks>
	[DebuggerDisplay("Count = {Count}")]
	[DebuggerTypeProxy(typeof(DebugView))]
	public abstract class ArsAttributeNameCollection : ICollection<string>
	{
		#region Public methods
		/// <summary>
		/// Adds an attribute name to the collection. Does nothing if the attribute
		/// name is already in the collection.
		/// </summary>
		/// <param name="name">The case-insensitive attribute name to add.</param>
		public abstract void Add(string name);

		/// <summary>
		/// Clears the collection.
		/// </summary>
		public abstract void Clear();

		/// <summary>
		/// Determines whether a given attribute name is in the collection.
		/// </summary>
		/// <param name="name">The attribute name to test.</param>
		/// <returns>
		/// <c>true</c> if present; otherwise, <c>false</c>.
		/// </returns>
		public abstract bool Contains(string name);

		/// <summary>
		/// Copies the attribute names from the collection to another collection.
		/// </summary>
		/// <param name="collection">The destination collection.</param>
		public abstract void CopyTo(ArsAttributeNameCollection collection);

		/// <summary>
		/// Copies the attribute names from the collection into a destination
		/// array of <see cref="String"/>.
		/// </summary>
		/// <param name="destination">
		/// The destination array where the values are copied.
		/// </param>
		/// <param name="arrayIndex">
		/// The zero-based index in <paramref name="destination"/> where copying
		/// starts.
		/// </param>
		public abstract void CopyTo(string[] destination, int arrayIndex);

		/// <summary>
		/// Gets the number of attribute names in the collection.
		/// </summary>
		public abstract int Count
		{
			get;
		}

		/// <summary>
		/// Gets the collection enumerator.
		/// </summary>
		/// <returns>
		/// A collection enumerator object.
		/// </returns>
		public abstract IEnumerator<string> GetEnumerator();

		/// <summary>
		/// Gets a value indicating whether the <see cref="ICollection{String}"/>
		/// instance is read-only.
		/// </summary>
		public abstract bool IsReadOnly
		{
			get;
		}

		/// <summary>
		/// Removes the specified attribute name from the collection.
		/// </summary>
		/// <param name="name">The attribute name to remove.</param>
		/// <returns>
		/// <c>true</c> if remove successful; otherwise, <c>false</c>.
		/// </returns>
		public abstract bool Remove(string name);
		#endregion

		#region Implementors of IEnumerable
		/// <summary>
		/// The non-generic enumerator forwards to the typed one, so both yield the same names in
		/// the same order.
		/// </summary>
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
		#endregion

		#region Protected constructor
		/// <summary>
		/// Initializes a new instance of <see cref="ArsAttributeNameCollection"/>.
		/// </summary>
		protected ArsAttributeNameCollection()
		{
		}
		#endregion

		/// <summary>
		/// Debugger proxy named in DebuggerTypeProxy above. It shows the names as a flat string
		/// array instead of the storage each implementation chooses.
		/// </summary>
		private class DebugView
		{
			public DebugView(ArsAttributeNameCollection collection)
			{
				_collection = collection;
			}

			/// <summary>
			/// RootHidden lists the array elements directly under the collection node, without an
			/// extra Items level.
			/// </summary>
			[DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
			private string[] Items
			{
				get
				{
					// The array is sized from Count before CopyTo fills it, so this view relies on
					// an implementation's Count matching the number of names its CopyTo writes.
					string[] result = new string[_collection.Count];
					_collection.CopyTo(result, 0);
					return result;
				}
			}

			private ArsAttributeNameCollection _collection;
		}
	}
}
