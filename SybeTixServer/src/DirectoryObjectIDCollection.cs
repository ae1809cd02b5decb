using System;
using System.Collections.ObjectModel;

namespace SybeTixServer
{
	/// <summary>
	/// Provides a collection of <see cref="DirectoryObjectID"/> objects.
	/// </summary>
	public class DirectoryObjectIDCollection : Collection<DirectoryObjectID>
	{
		/// <summary>
		/// Initializes a new instance of <see cref="DirectoryObjectIDCollection"/>.
		/// </summary>
		public DirectoryObjectIDCollection()
		{
		}

		/// <summary>
		/// Adds a new <see cref="DirectoryObjectID"/> object to the collection.
		/// </summary>
		/// <param name="guid">The <see cref="DirectoryObjectID.Guid"/> property
		/// of the <see cref="DirectoryObjectID"/> object to create and add.</param>
		public void Add(Guid guid)
		{
			// Collection<T> accepts duplicates and IDs that fail IsValid, so the same GUID may
			// appear more than once.
			base.Add(new DirectoryObjectID(guid));
		}

		/// <summary>
		/// Adds a new <see cref="DirectoryObjectID"/> object to the collection.
		/// </summary>
		/// <param name="guid">The <see cref="DirectoryObjectID.Guid"/> property
		/// of the <see cref="DirectoryObjectID"/> object to create and add.</param>
		/// <param name="namingContext">The <see cref="DirectoryObjectID.NamingContext"/>
		/// property of the <see cref="DirectoryObjectID"/> object to create and add.</param>
		public void Add(Guid guid, string namingContext)
		{
			// Same rules as Add(Guid): no uniqueness or validity check. NamingContext is stored as
			// given, including null.
			base.Add(new DirectoryObjectID(guid, namingContext));
		}
	}
}
