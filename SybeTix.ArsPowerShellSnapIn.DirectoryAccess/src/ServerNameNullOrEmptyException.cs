/*
 * Thrown only by AdsPathBuilder's port-taking constructor when the server name is null or empty.
 */
using System;

namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess
{
	public class ServerNameNullOrEmptyException : ArgumentNullException
	{
		public ServerNameNullOrEmptyException() :
			base("Server name can't be null or empty in this context") { }
	}
}
