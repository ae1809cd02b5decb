/*
 * Puts the server name into a fixed message and keeps the cause; ConnectorFactory's ARS probe
 * catches it.
 */
using System;

namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess
{
	public class ServerNotOperationalException : DirectoryAccessException
	{
		public ServerNotOperationalException(string server, Exception innerException)
			: base(string.Format("Server not exist or could not be contacted: {0}", server), innerException)
		{
		}
	}
}
