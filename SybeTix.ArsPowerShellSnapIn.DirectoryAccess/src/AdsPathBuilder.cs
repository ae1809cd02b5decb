using System.Text;

namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess
{
	public class AdsPathBuilder
	{
		private readonly string _providerPrefix;
		private readonly string _serverName;
		private readonly int _port;

		/// <summary>
		/// The server name may be null or empty here, which gives serverless paths. It is stored as
		/// given, and Port is set to 389.
		/// </summary>
		public AdsPathBuilder(string providerPrefix, string serverName)
		{
			if (string.IsNullOrEmpty(providerPrefix))
				throw new ProviderPrefixNullOrEmptyException();

			_providerPrefix = providerPrefix;
			_serverName = serverName;
			_port = 389;
		}

		public AdsPathBuilder(string providerPrefix, string serverName, int port)
		{
			if (string.IsNullOrEmpty(providerPrefix))
				throw new ProviderPrefixNullOrEmptyException();
			if (string.IsNullOrEmpty(serverName))
				throw new ServerNameNullOrEmptyException();

			_providerPrefix = providerPrefix;
			// A non-default port is folded into the stored name. For example, ("dc1", 636) stores
			// "dc1:636", while port 389 leaves "dc1".
			_serverName = port == 389 ? serverName : serverName + ":" + port;
			_port = port;
		}

		public string ProviderPrefix
		{
			get { return _providerPrefix; }
		}

		public string ServerName
		{
			get { return _serverName; }
		}

		public int Port
		{
			get { return _port; }
		}

		public string GetDirectoryPath(string dn)
		{
			var stb = new StringBuilder();

			// adding prefix
			stb.Append(_providerPrefix + "://");

			// adding server name if present
			if (!string.IsNullOrEmpty(_serverName))
				stb.Append(_serverName);
			
			// don't need to add any more information
			if (string.IsNullOrEmpty(dn))
				return stb.ToString();

			if (!string.IsNullOrEmpty(_serverName))
				stb.Append("/");

			// Slashes are unescaped first and then every slash is escaped, so an already escaped
			// slash is not doubled: "CN=a\/b" and "CN=a/b" both become "CN=a\/b".
			var erasedClone = dn.Replace(@"\/", @"/");
			var dnClone = erasedClone.Replace(@"/", @"\/");
			stb.Append(dnClone);

			return stb.ToString();
		}

		public string GetSchemaPath(string schemaName)
		{
			var stb = new StringBuilder();

			// adding prefix
			stb.Append(_providerPrefix + "://");
			// adding server name if present
			if (!string.IsNullOrEmpty(_serverName))
				stb.AppendFormat("{0}/", _serverName);

			// adding directory name
			stb.Append(@"schema/");
			stb.Append(schemaName);

			return stb.ToString();
		}
	}
}
