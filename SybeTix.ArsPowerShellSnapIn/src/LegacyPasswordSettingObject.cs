using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn {
	/// <summary>
	/// Represents a password setting object.
	/// </summary>
	public class PsoAdsiConnection : SybeTix.ArsPowerShellSnapIn.Data.LegacyDirectoryObject
	{
		/// <summary>
		/// Internal, so only this assembly can construct it. All four arguments pass unchanged to
		/// LegacyDirectoryObject. ArsConnection and LegacyDirectoryObject are fully qualified
		/// because this namespace block does not import the Data namespace.
		/// </summary>
		internal PsoAdsiConnection(SybeTix.ArsPowerShellSnapIn.BusinessLogic.IEnvironment environment, SybeTix.ArsPowerShellSnapIn.Data.ArsConnection connection, SybeTix.ArsPowerShellSnapIn.DirectoryAccess.IDirectoryObject directoryObject, SybeTix.ArsPowerShellSnapIn.DirectoryAccess.ISearchResult searchResult) : base(environment, connection, directoryObject, searchResult)
		{
		}
	}
}

namespace SybeTix.ArsPowerShellSnapIn.Data {
    /// <summary>
    /// Represents a password setting object.
    /// </summary>
    public class LegacyPasswordSettingObject : PsoAdsiConnection {
        /// <summary>
        /// Initializes a new instance of the LegacyPasswordSettingObject class.
        /// </summary>
        internal LegacyPasswordSettingObject (IEnvironment environment, ArsConnection connection, IDirectoryObject directoryObject, ISearchResult searchResult)
            : base (environment, connection, directoryObject, searchResult)
        {
        }

		/// <summary>
		/// Gets a list of property names that are displayed by default when an objects of this type is returned as cmdlet output.
		/// Set by a call to Update-TypeData in the module manifest (.psd1) file.
		/// </summary>
		public static string[] DefaultOutputAttributes
		{
			// Static so the manifest's Update-TypeData call can read it without an instance. The
			// list comes from SnapinSettings, shared with nothing else here.
			get { return SnapinSettings.DefaultOutputPropertiesForPasswordSettingsObject; }
		}
	}
}
