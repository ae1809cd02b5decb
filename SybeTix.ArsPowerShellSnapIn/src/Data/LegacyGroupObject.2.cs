using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.Data {
	/// <summary>
	/// Represents a group object.
	/// </summary>
	public class LegacyGroupObject : GroupAdsiConnection {
		/// <summary>
		/// Initializes a new instance of the LegacyGroupObject class.
		/// </summary>
		public LegacyGroupObject (IEnvironment env, ArsConnection connection, IDirectoryObject directoryObject, ISearchResult searchResult)
			: base (env, connection, directoryObject, searchResult)
		{
		}

		/// <summary>
		/// Gets a list of property names that are displayed by default when an objects of this type is returned as cmdlet output.
		/// Set by a call to Update-TypeData in the module manifest (.psd1) file.
		/// </summary>
		public static string[] DefaultOutputAttributes
		{
			// Static so Update-TypeData in the manifest can read it without an instance. The list
			// lives in SnapinSettings, so editing it there changes default output for every group
			// object.
			get { return SnapinSettings.DefaultOutputPropertiesForGroupObject; }
		}
	}
}
