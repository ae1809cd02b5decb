using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn {
    /// <summary>
    /// Represents a person object that is an object of objectClass=user.
    /// </summary>
    public class UserAdsiConnection : SybeTix.ArsPowerShellSnapIn.Data.ArsPersonObject {
        /// <summary>
        /// Internal, so outside code reaches it only through the public LegacyUserObject
        /// constructor. All four arguments pass unchanged to ArsPersonObject; ArsConnection is
        /// qualified because this namespace block does not import Data.
        /// </summary>
        internal UserAdsiConnection(IEnvironment environment, SybeTix.ArsPowerShellSnapIn.Data.ArsConnection connection, IDirectoryObject directoryObject, ISearchResult searchResult)
	        : base(environment, connection, directoryObject, searchResult)
        {
        }
    }
}

namespace SybeTix.ArsPowerShellSnapIn.Data {
	/// <summary>
	/// Represents a person object.
	/// </summary>
	public class LegacyUserObject : UserAdsiConnection
	{
		/// <summary>
		/// Initializes a new instance of the LegacyUserObject class.
		/// </summary>
		public LegacyUserObject(IEnvironment environment, ArsConnection connection, IDirectoryObject directoryObject, ISearchResult searchResult)
			: base(environment, connection, directoryObject, searchResult)
		{
		}

		/// <summary>
		/// Gets a list of property names that are displayed by default when an objects of this type is returned as cmdlet output.
		/// Set by a call to Update-TypeData in the module manifest (.psd1) file.
		/// </summary>
		public static string[] DefaultOutputAttributes
		{
			// Static so Update-TypeData in the manifest can read it without an instance. Editing
			// SnapinSettings changes default output for every user object.
			get { return SnapinSettings.DefaultOutputPropertiesForUserObject; }
		}
	}
}
