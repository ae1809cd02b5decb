using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace SybeTixServer
{
	/// <summary>
	/// Represents a collection of <see cref="ArsControl"/> objects.
	/// </summary>
	[DebuggerDisplay("Count = {Count}")]
	[DebuggerTypeProxy(typeof(DebugView))]
	public abstract class ArsControlCollection : ICollection<ArsControl>
	{
		/// <summary>
		/// Adds the specified <see cref="ArsControl"/> object to the collection.
		/// </summary>
		/// <param name="control">The object to add.</param>
		public abstract void Add(ArsControl control);

		/// <summary>
		/// Creates a control with the specified name and value and adds it
		/// to the collection.
		/// </summary>
		/// <param name="name">The name of the control to add.</param>
		/// <param name="value">The value of the control to add.</param>
		public void Add(string name, string value)
		{
			// The control comes from ArsControl.Create, so that method decides the concrete
			// control type.
			Add(ArsControl.Create(name, value));
		}

		/// <summary>
		/// Removes a <see cref="ArsControl"/> object with the specified name
		/// from the collection.
		/// </summary>
		/// <param name="name">The name of the control object to remove.</param>
		public abstract bool Remove(string name);
		
		/// <summary>
		/// Returns the named control's Value, or null when no control has that name.
		/// </summary>
		public string GetString(string name)
		{
			ArsControl control = this[name];
			return (control != null) ? control.Value : null;
		}

		/// <summary>
		/// Gets the number of objects in the collection.
		/// </summary>
		public abstract int Count
		{
			get;
		}

		/// <summary>
		/// Gets a specified control object from the collection.
		/// </summary>
		/// <param name="name">The name of the control object to retrieve.</param>
		/// <returns>
		/// The <see cref="ArsControl"/> object from the collection.
		/// If the collection does not contain the specified object,
		/// the return value is <c>null</c>.
		/// </returns>
		public abstract ArsControl this[string name]
		{
			get;
		}

		/// <summary>
		/// Copies the control objects from the collection to another collection.
		/// </summary>
		/// <param name="destination">The destination collection.</param>
		public abstract void CopyTo(ArsControlCollection destination);

		/// <summary>
		/// Returns an enumerator that iterates through the collection.
		/// </summary>
		/// <returns>
		/// A <see cref="IEnumerator{ArsControl}"/> object that can be used to iterate
		/// through the collection.
		/// </returns>
		public abstract IEnumerator<ArsControl> GetEnumerator();

		/// <summary>
		/// Determines whether the collection contains a specified control
		/// object.
		/// </summary>
		/// <param name="name">The name of the control object to check for.</param>
		/// <returns>
		/// <c>true</c> if found; otherwise, <c>false</c>.
		/// </returns>
		public abstract bool Contains(string name);

		/// <summary>
		/// Removes all control objects from the collection.
		/// </summary>
		public abstract void Clear();

		/// <summary>
		/// Copies the control objects from the collection into a destination array
		/// of <see cref="ArsControl"/>.
		/// </summary>
		/// <param name="array">
		/// The destination array where the control objects are copied.
		/// </param>
		/// <param name="arrayIndex">
		/// The zero-based index in <paramref name="array"/> where copying starts.
		/// </param>
		public abstract void CopyTo(ArsControl[] array, int arrayIndex);

		/// <summary>
		/// Gets a value indicating whether the collection is read-only.
		/// </summary>
		/// <remarks>
		/// If the collection is read-only, it does not allow modification.
		/// </remarks>
		public abstract bool IsReadOnly
		{
			get;
		}

		#region Implementors of ICollection<ArsControl>
		/// <summary>
		/// A control counts as contained only when the very instance stored under its name is item.
		/// A different control with the same name does not count, and null is never contained.
		/// </summary>
		bool ICollection<ArsControl>.Contains(ArsControl item)
		{
			if (item == null)
				return false;
			ArsControl control = this[item.Name];
			if (control == null)
				return false;
			// The object casts force a reference comparison and bypass any == operator ArsControl
			// may define.
			return (object)control == (object)item;
		}

		/// <summary>
		/// Removes by name only after the instance check above, so passing a different control with
		/// the same name leaves the stored one in place.
		/// </summary>
		bool ICollection<ArsControl>.Remove(ArsControl item)
		{
			if (!((ICollection<ArsControl>)this).Contains(item))
				return false;
			return Remove(item.Name);
		}
		#endregion

		#region Implementors of IEnumerable
		/// <summary>
		/// Forwards to the typed enumerator so both enumerations agree.
		/// </summary>
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
		#endregion

		#region Protected constructor
		/// <summary>
		/// Initializes a new instance of <see cref="ArsControlCollection"/>.
		/// </summary>
		protected ArsControlCollection()
		{
		}
		#endregion

		/// <summary>
		/// Debugger proxy that shows the controls as a flat array.
		/// </summary>
		private class DebugView
		{
			public DebugView(ArsControlCollection collection)
			{
				_collection = collection;
			}

			[DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
			private ArsControl[] Items
			{
				get
				{
					// Sized from Count before CopyTo fills it, so Count must match the number of
					// controls CopyTo writes.
					ArsControl[] result = new ArsControl[_collection.Count];
					_collection.CopyTo(result, 0);
					return result;
				}
			}

			private ArsControlCollection _collection;
		}
	}
}
