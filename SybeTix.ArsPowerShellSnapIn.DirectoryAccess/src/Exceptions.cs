/*
 * Exception types for this library: two argument errors with fixed texts, and a
 * DirectoryAccessException that embeds the server name and wraps the underlying cause.
 */
namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess
{
    using System;

    public class ProviderPrefixNullOrEmptyException : ArgumentNullException
    {
        public ProviderPrefixNullOrEmptyException()
            : base("Provider prefix can't be null or empty")
        {
        }
    }
    
    public class ServerNameNullOrEmptyException : ArgumentNullException
    {
        public ServerNameNullOrEmptyException()
            : base("Server name can't be null or empty in this context")
        {
        }
    }

    /// <summary>
    /// ConnectorFactory.Create catches this type to drop from its first ARS bind attempt to the
    /// fallback that uses no authentication flags.
    /// </summary>
    public class ServerNotOperationalException : DirectoryAccessException
    {
        public ServerNotOperationalException(string server, Exception innerException)
            : base(string.Format("Server not exist or could not be contacted: {0}", server), innerException)
        {
        }
    }
}
