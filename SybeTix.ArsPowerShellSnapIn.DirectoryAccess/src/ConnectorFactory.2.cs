/*
 * Builds a directory connector along one of three routes chosen by ConnectorType: ARS, global
 * catalog, or otherwise a plain LDAP domain connection. Each route first binds a probe connector
 * to rootDSE and reads attributes from it. It then returns either that connector or a new one
 * aimed at the host and domain the probe reported. The private Create helpers differ only in
 * ADsPath prefix, whether a port and domain name are given, the authentication flags and the
 * connector class; user and password pass unchanged into a DirectoryCredential.
 */
namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess
{
    using System;
    using System.DirectoryServices;
    using System.Linq;
    using Utility;

    public class ConnectorFactory
    {
        public static IDirectoryEx Create(string serverName, string user, System.Security.SecureString password, ConnectorType type)
        {
            bool isIpValue = serverName != null &&  System.Text.RegularExpressions.Regex.IsMatch(serverName, "\\d+[.]\\d+[.]\\d+[.]\\d+.*");

            if (type == ConnectorType.ARS)
            {
                // With a server name, the first try uses bind flag 0x8000 and proves the link by
                // reading edsvaServiceFullDns; only ServerNotOperationalException sends control to
                // the block below, and any other failure propagates. With no name, that block runs
                // directly.
                if(!string.IsNullOrEmpty(serverName))
                {
                    //Try to connect with authentication
                    var authConnector = true;
                    var arsConnector = CreateArsConnector(serverName, user, password, (AuthenticationTypes)0x8000);
                    try
                    {
                        using (IDirectoryObject rootDSE = arsConnector.BindToObject("rootDSE"))
                        {
                            rootDSE.GetInfo("edsvaServiceFullDns");
                            rootDSE.GetAttributeValue("edsvaServiceFullDns");
                        }
                    }
                    catch (ServerNotOperationalException)
                    {
                        //Try to connect with anonymous connector
                        authConnector = false;
                    }
                    if (authConnector)
                    {
                        return arsConnector;
                    }
                }
                {
                    //Try to connect with anonymous connector
                    var arsConnector = CreateArsConnector(serverName, user, password, AuthenticationTypes.None);

                    string edsvaServiceFullDns;
                    using (IDirectoryObject rootDSE = arsConnector.BindToObject("rootDSE"))
                    {
                        rootDSE.GetInfo("edsvaServiceFullDns");
                        edsvaServiceFullDns = (string) rootDSE.GetAttributeValue("edsvaServiceFullDns");
                    }
                    {
                        var fullDns = edsvaServiceFullDns.Split('.');
                        // Reconnects by full DNS name unless the given name equals the service's
                        // first label, ignoring case. Example: for service 'ars01.corp.local',
                        // serverName 'ars01' keeps the connector above, while 'ars01.corp.local'
                        // or null differs from 'ars01', so a new 0x8000 connector is built for
                        // 'ars01.corp.local'.
                        if (!string.Equals(fullDns[0], serverName, StringComparison.InvariantCultureIgnoreCase))
                        {
                            return CreateArsConnector(edsvaServiceFullDns, user, password, (AuthenticationTypes)0x8000);
                        }
                        return arsConnector;
                    }
                }
            }
            const int ldapPort = 389;
            // Non-ARS path: the default port is 3268 for GC and 389 otherwise, and a 'host:port'
            // name overrides it, so 'dc1:636' gives port 636; a port text that fails to parse
            // leaves port at 0, because TryParse sets its output on failure.
            int port = type == ConnectorType.GC ? 3268 : ldapPort;
            string serverDns = serverName;
            if (!string.IsNullOrEmpty(serverName))
            {
                var serverParts = serverName.Split(':');
                if (serverParts.Length > 1)
                {
                    var portString = serverParts[1];
                    // With a port, serverDns is the host part. Otherwise it stays the whole name.
                    serverDns = serverParts[0];
                    Int32.TryParse(portString, out port);
                }
            }
            IDirectoryEx connector;
            // GC route: the probe uses the unsplit serverName with no port, and the returned
            // connector is server-bound to the probed dNSHostName on the chosen port, with the
            // domain taken as the canonical form of defaultNamingContext minus any trailing '/'.
            if (type == ConnectorType.GC)
            {
                connector = ConnectorFactory.CreateDomainGCConnector(serverName, user, password);
                IDirectoryObject rootDSE = connector.BindToObject("rootDSE");
                try
                {
                    rootDSE.GetInfo();
                    var server = (string)rootDSE.GetAttributeValue("dNSHostName");
                    string defaultNamingContext = (string)rootDSE.GetAttributeValue("defaultNamingContext");
                    DistinguishedName distinguishedName = new DistinguishedName(defaultNamingContext);
                    string domain = distinguishedName.CanonicalName.TrimEnd('/');
                    IDirectoryEx gcConnector = ConnectorFactory.CreateGCServerConnector(server, port, user, password, domain);
                    return gcConnector;
                }
                finally
                {
                    if (rootDSE != null)
                        rootDSE.Dispose();
                }
            }
            // Every other type probes with a domain connector built from serverName as given.
            connector = ConnectorFactory.CreateDomainConnector(serverName, port, user, password);
            IDirectoryObject rootDSE1 = connector.BindToObject("rootDSE");
            try
            {
                rootDSE1.GetInfo();

                var server = (string)rootDSE1.GetAttributeValue("dNSHostName");

                // Directories reporting the checked capability get an ADAM connector with no
                // domain name; for an IP-style name it targets serverDns, the host without the
                // port suffix, and otherwise the probed dNSHostName.
                if (IsADAM(rootDSE1))
                {
                    return isIpValue ? ConnectorFactory.CreateAdamConnector(serverDns, port, user, password) : ConnectorFactory.CreateAdamConnector(server, port, user, password);
                }

                var defaultNamingContext = (string)rootDSE1.GetAttributeValue("defaultNamingContext");
                var distinguishedName = new DistinguishedName(defaultNamingContext);
                var domain = distinguishedName.CanonicalName.TrimEnd('/');

                // For a domain controller, an IP-style name is passed as given, including any
                // ':port' part, while other names are replaced by dNSHostName.
                return isIpValue ? ConnectorFactory.CreateDCConnector(serverName, port, user, password, domain) : ConnectorFactory.CreateDCConnector(server, port, user, password, domain);
            }
            finally
            {
                if (rootDSE1 != null)
                    rootDSE1.Dispose();
            }
        }

        /// <summary>
        /// True when rootDSE's supportedCapabilities, which must come back as an object array,
        /// contains the OID below.
        /// </summary>
        private static bool IsADAM(IDirectoryObject rootDSE)
        {
            object[] value = (object[])rootDSE.GetAttributeValue("supportedCapabilities");

            return value.Contains<object>("1.2.840.113556.1.4.1851");
        }

        private static IDirectoryEx CreateDomainConnector(string domainDNS, int port, string user, System.Security.SecureString password)
        {
            var pathBuilder = new AdsPathBuilder("LDAP", domainDNS);

            const AuthenticationTypes authenticationTypes = AuthenticationTypes.Secure | AuthenticationTypes.Signing | AuthenticationTypes.Sealing;

            var credential = new DirectoryCredential(user, password);

            return new AdsiAdDirectory(credential, pathBuilder, authenticationTypes, null);
        }

        /// <summary>
        /// Like CreateDomainConnector, but tied to one server and port through ServerBind and
        /// carrying the domain name; a null server fails at once.
        /// </summary>
        private static IDirectoryEx CreateDCConnector(string dc, int port, string user, System.Security.SecureString password, string domainName)
        {
            if (dc == null)
                throw new ArgumentNullException("dc");

            var pathBuilder = new AdsPathBuilder("LDAP", dc, port);

            const AuthenticationTypes authenticationTypes = AuthenticationTypes.Secure | AuthenticationTypes.Signing | AuthenticationTypes.Sealing | AuthenticationTypes.ServerBind;

            var credential = new DirectoryCredential(user, password);

            return new AdsiAdDirectory(credential, pathBuilder, authenticationTypes, domainName);
        }

        /// <summary>
        /// The GC helpers mirror the LDAP pair, using the GC prefix and a DirectoryCredential built
        /// with its extra flag set to true.
        /// </summary>
        private static IDirectoryEx CreateDomainGCConnector(string domainDNS, string user, System.Security.SecureString password)
        {
            var pathBuilder = new AdsPathBuilder("GC", domainDNS);

            const AuthenticationTypes authenticationTypes = AuthenticationTypes.Secure | AuthenticationTypes.Signing | AuthenticationTypes.Sealing;

            var credential = new DirectoryCredential(user, password, true);

            return new AdsiGCDirectory(credential, pathBuilder, authenticationTypes, null);
        }

        private static IDirectoryEx CreateGCServerConnector(string gcServer, int port, string user, System.Security.SecureString password, string domain)
        {
            if (gcServer == null)
                throw new ArgumentNullException("gcServer");

            var pathBuilder = new AdsPathBuilder("GC", gcServer, port);

            const AuthenticationTypes authenticationTypes = AuthenticationTypes.Secure | AuthenticationTypes.Signing | AuthenticationTypes.Sealing | AuthenticationTypes.ServerBind;

            var credential = new DirectoryCredential(user, password, true);

            return new AdsiGCDirectory(credential, pathBuilder, authenticationTypes, domain);
        }

        private static IDirectoryEx CreateAdamConnector(string adamServer, int port, string user, System.Security.SecureString password)
        {
            AdsPathBuilder pathBuilder = new AdsPathBuilder("LDAP", adamServer, port);

            const AuthenticationTypes authenticationTypes = AuthenticationTypes.Secure | AuthenticationTypes.Signing | AuthenticationTypes.Sealing | AuthenticationTypes.ServerBind;

            var credential = new DirectoryCredential(user, password);

            return new AdsiAdamDirectory(credential, pathBuilder, authenticationTypes);
        }

        /// <summary>
        /// The only helper whose bind flags come from the caller, so Create's 0x8000 and None
        /// attempts share it.
        /// </summary>
        private static IDirectoryEx CreateArsConnector(string server, string user, System.Security.SecureString password, AuthenticationTypes bindFlags)
        {
            var pathBuilder = new AdsPathBuilder("EDMS", server);

            var credential = new DirectoryCredential(user, password);

            return new AdsiArsDirectory(credential, pathBuilder, bindFlags);
        }
    }
}
