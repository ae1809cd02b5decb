using System;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.Data {
	/// <summary>Represents a fine grained password policies data container object.</summary>
	public class ArsPSOContainerObject : LegacyDirectoryObject {
		/// <summary>Initializes a new instance of the ArsPSOContainerObject class.</summary>
		/// <param name="environment">Object that implements the IEnvironment interface.</param>
		/// <param name="connection">Object that implements the ArsConnection class. This object is a helper class that contains directory connection settings.</param>
		public ArsPSOContainerObject(IEnvironment environment, ArsConnection connection, IDirectoryObject directoryObject, ISearchResult searchResult)
			: base(environment, connection, directoryObject, searchResult) {
		}
	}
}
