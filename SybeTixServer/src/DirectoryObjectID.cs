using System;
using System.Xml.Serialization;

namespace SybeTixServer
{
	/// <summary>
	/// Represents a unique identifier of a directory object.
	/// </summary>
	/// <remarks>
	/// The directory object identifier element stores a globally unique identifier
	/// (GUID) of a directory object. For cross-domain operations, the identifier
	/// element also stores the naming context hosting GUID mappings for the directory
	/// object.
	/// </remarks>
	public sealed class DirectoryObjectID
	{
		#region Constructors
		/// <summary>
		/// Initializes a new instance of <see cref="DirectoryObjectID"/>.
		/// </summary>
		public DirectoryObjectID()
		{
		}

		/// <summary>
		/// Initializes a new instance of <see cref="DirectoryObjectID"/>.
		/// </summary>
		/// <param name="guid">
		/// A <see cref="System.Guid"/> value to assign to
		/// the <see cref="Guid"/> property.
		/// </param>
		public DirectoryObjectID(Guid guid)
		{
			// NamingContext stays null with this overload, so the identifier carries no
			// cross-domain naming context.
			_guid = guid;
		}

		/// <summary>
		/// Initializes a new instance of <see cref="DirectoryObjectID"/>.
		/// </summary>
		/// <param name="guid">
		/// A <see cref="System.Guid"/> value to assign to
		/// the <see cref="Guid"/> property.
		/// </param>
		/// <param name="namingContext">
		/// A naming context value to assign to
		/// the <see cref="NamingContext"/> property.
		/// </param>
		public DirectoryObjectID(Guid guid, string namingContext)
		{
			_guid = guid;
			_namingContext = namingContext;
		}
		#endregion

		#region Public properties
		/// <summary>
		/// Gets or sets a globally unique identifier (GUID) of a directory object.
		/// </summary>
		/// <value>
		/// A <see cref="System.Guid"/> value that specifies
		/// a directory object identifier.
		/// </value>
		[XmlAttribute("guid")]
		public Guid Guid
		{
			get { return _guid; }
			set { _guid = value; }
		}

		/// <summary>
		/// Gets or sets a naming context hosting GUID mappings for a directory object.
		/// </summary>
		/// <value>
		/// A naming context string in LDAP distinguished name format.
		/// </value>
		[XmlAttribute("nc")]
		public string NamingContext
		{
			// Null unless set. XmlSerializer writes no nc attribute for a null value.
			get { return _namingContext; }
			set { _namingContext = value; }
		}
		#endregion

		#region Public methods
		/// <summary>
		/// Determines whether the <see cref="Guid"/> property is
		/// correctly set.
		/// </summary>
		/// <returns>
		/// <c>true</c> if the <see cref="Guid"/> property is correctly set;
		/// otherwise, <c>false</c>.
		/// </returns>
		public bool IsValid()
		{
			// Only Guid is checked and NamingContext may be null. An instance made with the
			// parameterless constructor stays invalid until Guid is assigned.
			return _guid != Guid.Empty;
		}
		#endregion

		#region Private variables
		private Guid _guid;
		private string _namingContext;
		#endregion
	}
}
