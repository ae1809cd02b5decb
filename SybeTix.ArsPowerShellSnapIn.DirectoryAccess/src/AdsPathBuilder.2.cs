using System;
using System.Linq;
using System.Text;

namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess
{
    public class AdsPathBuilder
    {
        private readonly string _providerPrefix;
        /// <summary>
        /// Holds the server name with ":port" appended when the three-argument constructor gets a
        /// port other than 389. It may be null or empty when built by the two-argument constructor.
        /// </summary>
        private readonly String _serverName;
        private readonly Int32 _port;

        public AdsPathBuilder(String providerPrefix, String serverName)
        {
            if (String.IsNullOrEmpty(providerPrefix))
                throw new ProviderPrefixNullOrEmptyException();

            // serverName can be null or empty string.

            _providerPrefix = providerPrefix;
            _serverName = serverName;
            _port = 389;
        }

        public AdsPathBuilder(String providerPrefix, String serverName, Int32 port)
        {
            if (String.IsNullOrEmpty(providerPrefix))
                throw new ProviderPrefixNullOrEmptyException();
            if (String.IsNullOrEmpty(serverName))
                throw new ServerNameNullOrEmptyException();

            _providerPrefix = providerPrefix;
            // For example, serverName "dc1" with port 636 gives "dc1:636", while port 389 keeps
            // "dc1".
            _serverName = port == 389 ? serverName : serverName + ":" + port;
            _port = port;
        }

        public String ProviderPrefix
        {
            get { return _providerPrefix; }
        }

        public String ServerName
        {
            get { return _serverName; }
        }

        public Int32 Port
        {
            get { return _port; }
        }

        public String GetDirectoryPath(String dn)
        {
            var path = new StringBuilder();
            path.Append(_providerPrefix + "://");

            if (!String.IsNullOrEmpty(_serverName))
                path.Append(_serverName);

            if (String.IsNullOrEmpty(dn))
                return path.ToString();

            if (!String.IsNullOrEmpty(_serverName))
                path.Append("/");

            string validDn; // dn without server binding
            string serverBinding; // initially empty, can have string like //server-name:port
            // Only a "//" after the first character splits off a server binding. For example,
            // "CN=x,DC=y//srv:636" gives validDn "CN=x,DC=y" and binding "//srv:636". A dn that
            // starts with "//" is kept whole, and its slashes get escaped below.
            int index = dn.IndexOf("//");
            if (index > 0)
            {
                validDn = dn.Substring(0, index);
                serverBinding = dn.Substring(index);
            }
            else
            {
                validDn = dn;
                serverBinding = "";
            }

            //fix the validDn
            String fixedDn = validDn.Aggregate(
                new { Sb = new StringBuilder(), IsQuote = false },
                (acc, c) => (acc.IsQuote)
                    ? new {Sb = acc.Sb.Append(c), IsQuote = false}
                    : // add anyway and turn off the quote mark
                    (c == '\\')
                        ? new {Sb = acc.Sb.Append(c), IsQuote = true}
                        : // add anyway and turn on the quote mark
                        (c == '/')
                            ? new {Sb = acc.Sb.Append(@"\/"), IsQuote = false}
                            : // quote it! but do not turn on quote mark
                            new {Sb = acc.Sb.Append(c), IsQuote = false}).Sb.ToString(); // default action, add char

            path.Append(fixedDn);
            path.Append(serverBinding);

            return path.ToString();
        }

        public String GetSchemaPath(String schemaName)
        {
            var path = new StringBuilder();
            path.Append(_providerPrefix + "://");
            
            if (!String.IsNullOrEmpty(_serverName))
                path.AppendFormat("{0}/", _serverName);
            
            path.Append("schema/");
            path.Append(schemaName);

            return path.ToString();
        }
    }
}
