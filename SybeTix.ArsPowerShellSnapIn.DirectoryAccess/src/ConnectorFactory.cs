/*
 * Builds an IDirectoryEx connector from a server, user and password: ARS over the EDMS provider,
 * Global Catalog, or LDAP to a domain controller or ADAM instance. Each branch binds to rootDSE
 * through a provisional connector and chooses the connector to return from what the server
 * reports. The private helpers differ in provider prefix, directory class, bind flags, use of the
 * port, the credential's GC flag and the domain name.
 */
using System.Linq;
using System.DirectoryServices;
using System.Security;
using SybeTix.ArsPowerShellSnapIn.Utility;
using System;

namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess
{
	public class ConnectorFactory
	{
		public static IDirectoryEx Create(string serverName, string user, SecureString password, ConnectorType type)
		{
			// This is an unanchored match on four dot-separated digit groups. A typed IPv4 address
			// counts with or without ":port"; a name such as "dc1.corp" does not.
			var isServerAddress = serverName != null &&
			                      System.Text.RegularExpressions.Regex.IsMatch(serverName, @"\d+[.]\d+[.]\d+[.]\d+.*");

			if (type == ConnectorType.ARS)
			{
				if (!string.IsNullOrEmpty(serverName))
				{
					var needFQDN = true;
					// Probe: bind to the typed server with the cast flag value and read
					// edsvaServiceFullDns. If this succeeds, the connector is returned as it is.
					var connector = CreateArsConnector(serverName, user, password, (AuthenticationTypes)0x8000);
					try
					{
						using (var rootDSE = connector.BindToObject("rootDSE"))
						{
							rootDSE.GetInfo("edsvaServiceFullDns");
							rootDSE.GetAttributeValue("edsvaServiceFullDns");
						}
					}
					catch (ServerNotOperationalException)
					{
						// Only an unreachable server leads to the fallback below. Any other
						// failure in the probe propagates to the caller.
						needFQDN = false;
					}
					if (needFQDN)
						return connector;
				}
				// Reached with an empty server name or after the probe failed. Binds with
				// AuthenticationTypes.None and asks the server for its full DNS name.
				var plainConnector = CreateArsConnector(serverName, user, password, AuthenticationTypes.None);
				string fullDns2;
				using (var rootDSE = plainConnector.BindToObject("rootDSE"))
				{
					rootDSE.GetInfo("edsvaServiceFullDns");
					fullDns2 = (string)rootDSE.GetAttributeValue("edsvaServiceFullDns");
				}
				var split = fullDns2.Split('.');
				// Compares the first DNS label with the typed name, ignoring case. For example,
				// "ars1" against "ars1.corp.local" keeps the plain connector. An IP address, a
				// null name or an empty name differs, so a new connector is made to the full DNS
				// name with the cast flags.
				if (!string.Equals(split[0], serverName, StringComparison.InvariantCultureIgnoreCase))
					return CreateArsConnector(fullDns2, user, password, (AuthenticationTypes)0x8000);
				return plainConnector;
			}

			IDirectoryEx connectorEx;

			if (type == ConnectorType.GC)
			{
				// The domain-level GC connector is used only to read rootDSE. The returned
				// connector is bound to the reported dNSHostName and carries the domain name from
				// defaultNamingContext.
				connectorEx = CreateDomainGCConnector(serverName, user, password);
				using (var rootDSE = connectorEx.BindToObject("rootDSE"))
				{
					rootDSE.GetInfo();
					var dnsHostName = (string)rootDSE.GetAttributeValue("dNSHostName");
					var domainPartition = (string)rootDSE.GetAttributeValue("defaultNamingContext");
					var domainDN = new DistinguishedName(domainPartition);
					// The naming context's CanonicalName, with any trailing '/' removed, becomes
					// the domain name passed to the connector.
					var domainName = domainDN.CanonicalName.TrimEnd('/');

					return CreateGCServerConnector(dnsHostName, user, password, domainName);
				}
			}

			var port = 389;
			if (!string.IsNullOrEmpty(serverName))
			{
				var splitPort = serverName.Split(':');
				if (splitPort.Length > 1)
				{
					var strPort = splitPort[1];
					// Only the "host:port" form is parsed, and text after a second ':' is ignored.
					// A non-numeric port leaves port at 0, because TryParse zeroes its out value
					// on failure.
					int.TryParse(strPort, out port);
				}
			}
			// This probe connector takes serverName as typed, including any ":port", and is used
			// only to read rootDSE.
			connectorEx = CreateDomainConnector(serverName, port, user, password);
			// determine if server is DC in a domain or an ADAM
			using (var rootDSE = connectorEx.BindToObject("rootDSE"))
			{
				rootDSE.GetInfo();
				var dnsHostName = (string)rootDSE.GetAttributeValue("dNSHostName");

				// An address the caller typed is kept (for an ADAM instance without its ":port", which
				// the port argument adds back); otherwise the host name reported by rootDSE is used.
				if (IsADAM(rootDSE))
					return isServerAddress ? CreateAdamConnector(serverName.Split(':')[0], port, user, password) : CreateAdamConnector(dnsHostName, port, user, password);

				var domainPartition = (string)rootDSE.GetAttributeValue("defaultNamingContext");
				var domainDN = new DistinguishedName(domainPartition);
				var domainName = domainDN.CanonicalName.TrimEnd('/');

				// A typed IP address is kept as the DC target. Otherwise the host name reported by
				// rootDSE is used, so the connector is bound to the server that answered.
				return isServerAddress ? CreateDCConnector(serverName, port, user, password, domainName) : CreateDCConnector(dnsHostName, port, user, password, domainName);
			}

		}

		/// <summary>
		/// Returns true when rootDSE's supportedCapabilities, read as object[], contains the listed
		/// OID string.
		/// </summary>
		private static bool IsADAM(IDirectoryObject rootDSE)
		{
			var supportedCapabilityOIDs = (object[])rootDSE.GetAttributeValue("supportedCapabilities");
			var result = supportedCapabilityOIDs.Contains("1.2.840.113556.1.4.1851");
			return result;
		}

		private static IDirectoryEx CreateDomainConnector(string domainDNS, int port, string user, SecureString password)
		{
			var pathBuilder = new AdsPathBuilder("LDAP", domainDNS);
			var bindFlags = AuthenticationTypes.Sealing | AuthenticationTypes.Signing | AuthenticationTypes.Secure;
			var credentials = new DirectoryCredential(user, password);
			return new AdsiAdDirectory(credentials, pathBuilder, bindFlags, null);
		}

		/// <summary>
		/// The server-targeted helpers reject a null host and add ServerBind to the flags that the
		/// domain-wide helpers use.
		/// </summary>
		private static IDirectoryEx CreateDCConnector(string dc, int port, string user, SecureString password, string domainName)
		{
			if (dc == null)
				throw new ArgumentNullException("dc");
			var pathBuilder = new AdsPathBuilder("LDAP", dc, port);
			var bindFlags = AuthenticationTypes.Sealing | AuthenticationTypes.Signing | AuthenticationTypes.Secure |
			                AuthenticationTypes.ServerBind;
			var credentials = new DirectoryCredential(user, password);
			return new AdsiAdDirectory(credentials, pathBuilder, bindFlags, domainName);
		}

		private static IDirectoryEx CreateDomainGCConnector(string domainDNS, string user, SecureString password)
		{
			var pathBuilder = new AdsPathBuilder("GC", domainDNS);
			var bindFlags = AuthenticationTypes.Sealing | AuthenticationTypes.Signing | AuthenticationTypes.Secure;
			// Both GC helpers pass true for the credential's GC flag; the LDAP and ARS helpers use
			// the two-argument credential.
			var credentials = new DirectoryCredential(user, password, true);
			return new AdsiAdDirectory(credentials, pathBuilder, bindFlags, null);
		}

		private static IDirectoryEx CreateGCServerConnector(string gcServer, string user, SecureString password,
		                                                    string domain)
		{
			if (gcServer == null)
				throw new ArgumentNullException("gcServer");

			var pathBuilder = new AdsPathBuilder("GC", gcServer);
			var bindFlags = AuthenticationTypes.Sealing | AuthenticationTypes.Signing | AuthenticationTypes.Secure |
			                AuthenticationTypes.ServerBind;
			var credentials = new DirectoryCredential(user, password, true);
			return new AdsiAdDirectory(credentials, pathBuilder, bindFlags, domain);
		}

		private static IDirectoryEx CreateAdamConnector(string adamServer, int port, string user, SecureString password)
		{
			var pathBuilder = new AdsPathBuilder("LDAP", adamServer, port);
			var bindFlags = AuthenticationTypes.Sealing | AuthenticationTypes.Signing | AuthenticationTypes.Secure |
			                AuthenticationTypes.ServerBind;
			var credentials = new DirectoryCredential(user, password);
			return new AdsiAdamDirectory(credentials, pathBuilder, bindFlags);
		}

		/// <summary>
		/// This is the only helper whose bind flags come from the caller. The server name is not
		/// checked, so an empty one gives a serverless EDMS path.
		/// </summary>
		private static IDirectoryEx CreateArsConnector(string server, string user, SecureString password, AuthenticationTypes bindFlags)
		{
			var pathBuilder = new AdsPathBuilder("EDMS", server);
			var credentials = new DirectoryCredential(user, password);
			return new AdsiArsDirectory(credentials, pathBuilder, bindFlags);
		}
	}
}
