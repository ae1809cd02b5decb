/*
 * Extends the base connection for an ARS server. It resolves identities (UPN, account name,
 * canonical name, raw LDAP filter) to distinguished names through directory searches and an EDSI
 * reverse lookup, and falls back to the base implementations when these find nothing. It builds
 * user-state and membership LDAP filters over edsa* attributes. Server objects such as managed
 * domains, the change tracking log configuration, the deprovision report stylesheet and several
 * configuration containers are looked up on first read and cached in private fields. The
 * deprovision report transform depends on the change tracking log configuration, which in turn
 * depends on RootDSE's server configuration DN.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.DirectoryServices;
using System.IO;
using System.Management.Automation;
using System.Security;
using System.Text;
using System.Xml;
using System.Xml.Xsl;
using Microsoft.Win32;
using Microsoft.Practices.Unity; using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;
using Interop.ActiveDs;
using Interop.ArsAdsi;


namespace SybeTix.ArsPowerShellSnapIn.Data
{
    public sealed class ArsServerConnection : ArsConnection
    {
        /// <summary>
        /// These fields are lazy caches for the properties below. Each stays null until it is first
        /// read, and a getter whose lookup returns null leaves its field null, so the next read
        /// repeats the lookup.
        /// </summary>
        private List<ArsDomainDNSObject> _managedDomains;
        private ArsRequestStorageConfigurationObject _changeTrackingLogConfiguration;
        private System.Xml.Xsl.XslCompiledTransform _deprovisionReportTransform;
        private LegacyDirectoryObject _accessTemplatesContainer;
        private LegacyDirectoryObject _atLinksContainer;
        private LegacyDirectoryObject _adamContainer;

        /// <summary>
        /// Only passes the environment and parameters to the base connection; every server object
        /// is fetched on demand later.
        /// </summary>
        internal ArsServerConnection(BusinessLogic.IEnvironment environment, ConnectionParameters param)
            : base(environment, param)
        {
        }

        #region Public Methods

        public IList<ArsDomainDNSObject> ManagedDomains
        {
            get
            {
                // The list is built once, by a subtree search of the default naming context for
                // objectClass=domainDNS. The same list instance is returned afterwards, so changes
                // made through the returned IList stay in the cache, and domains added on the
                // server later are not picked up.
                if (_managedDomains == null)
                {
                    _managedDomains = new List<ArsDomainDNSObject>();

                    using (DirectorySearcher searcher = new DirectorySearcher(this.DefaultNamingContext.DirectoryEntry))
                    {
                        BusinessLogic.LdapFilter filter =
                            BusinessLogic.LdapFilter.AttributeEqual("objectClass", "domainDNS");

                        searcher.SearchScope = SearchScope.Subtree;
                        searcher.Filter = filter.Evaluate();

                        SearchResultCollection results = searcher.FindAll();

                        foreach (SearchResult result in results)
                        {
                            // Each search result carries an ADsPath, so the DN is extracted to
                            // resolve the object through LookupObject. Results that do not come
                            // back as an ArsDomainDNSObject are skipped.
                            String dn = Utility.AdsPath.GetDN(result.Path);
                            IdentityParameter identity = IdentityParameter.FromDN(dn);
                            ArsDomainDNSObject domain = LookupObject(identity) as ArsDomainDNSObject;
                            if (domain != null)
                            {
                                _managedDomains.Add(domain);
                            }
                        }
                    }
                }

                return _managedDomains;
            }
        }

        private ArsRequestStorageConfigurationObject ChangeTrackingLogConfiguration
        {
            get
            {
                // The object is found by a fixed relative name under the server configuration DN.
                // The cast throws InvalidCastException if the lookup returns another type, while a
                // null result passes through and is retried on the next read.
                if (_changeTrackingLogConfiguration == null)
                {
                    String changeTrackingLogDN = String.Format("CN=Change Tracking Log Configuration,{0}", this.RootDSE.ArsServerConfigurationDN);
                    _changeTrackingLogConfiguration = (ArsRequestStorageConfigurationObject)(LookupObject(IdentityParameter.FromDN(changeTrackingLogDN)));
                }
                return _changeTrackingLogConfiguration;
            }
        }

        protected override String LookupObjectDNByLdapFilter(string filter)
        {
            // Searches the default naming context first. Only when nothing is found and the ADAM
            // container resolves does it repeat the same filter under that container. Returns null
            // when both searches miss.
            using (DirectorySearcher searcher = new DirectorySearcher(this.DefaultNamingContext.DirectoryEntry))
            {
                searcher.Filter = filter;
                searcher.SearchScope = SearchScope.Subtree;
                searcher.PropertiesToLoad.Add("distinguishedName");
                SearchResult sr = searcher.FindOne();                
                // look in ADAM instance also
                if (sr == null && this.AdamContainer != null)
                {
                    // The same searcher is reused, so the filter, scope and loaded
                    // distinguishedName property carry over; only the search root changes.
                    searcher.SearchRoot = this.AdamContainer.DirectoryEntry;
                    sr = searcher.FindOne();
                }
                if (sr != null)
                {
                    return (string) sr.Properties["distinguishedName"][0];
                }
            }

            return null;
        }

        protected override String LookupObjectDNByUPN(IdentityParameter identity)
        {
            // Use LDAP search instead of binding to "LDAP://<GUID=...>"
            string filter = string.Format("(userPrincipalName={0})", SybeTixServer.LdapFilter.EscapeStringValue(identity.Value));
            // Escaping the value keeps characters such as parentheses or asterisks in a UPN from
            // changing the filter's structure. A null result from the search hands over to the
            // base lookup.
            string directoryPath = LookupObjectDNByLdapFilter(filter) ?? base.LookupObjectDNByUPN(identity);
            
            return directoryPath;
        }

        protected override String LookupObjectDNByAccountName(IdentityParameter identity)
        {
            string directoryPath = null;
            // By default the bind uses secure, signed and sealed authentication. When a service
            // name is configured, the fixed flag value below replaces all three.
            AuthenticationTypes ldapAuth = AuthenticationTypes.Secure | AuthenticationTypes.Signing | AuthenticationTypes.Sealing;
            if (!string.IsNullOrEmpty(this.Parameters.ServiceName))
            {
                ldapAuth = (AuthenticationTypes) 0x8000;
            }
            EDSILookup lookup = new EDSILookup();
            AdsPathBuilder pathBuilder = new AdsPathBuilder("EDMS", this.Parameters.ServiceName);
            // The bind account is Domain\UserName when a domain is set (Domain CORP and UserName
            // admin give CORP\admin), otherwise the bare user name.
            string userName = string.IsNullOrEmpty(this.Parameters.NetworkCredential.Domain)
                                  ? this.Parameters.NetworkCredential.UserName
                                  : this.Parameters.NetworkCredential.Domain + "\\" +
                                    this.Parameters.NetworkCredential.UserName;
            lookup.Initialize2(pathBuilder.GetDirectoryPath(string.Empty), userName, this.Parameters.NetworkCredential.Password,
                               (int) ldapAuth);
            // Only the first reverse-lookup entry is used: the loop breaks after reading its DN,
            // so any further matches are ignored.
            EDSIReverseLookupInfoList reverseLookupResults = lookup.ReverseLookup(string.Empty, identity.Value);
            if (reverseLookupResults != null)
            {
                foreach (EDSIReverseLookupInfo li in reverseLookupResults)
                {
                    directoryPath = li.DN;
                    break;
                }
            }

            // A null result list or an empty DN both fall back to the base implementation.
            if (string.IsNullOrEmpty(directoryPath))
			{
				return base.LookupObjectDNByAccountName( identity );
			}
            return directoryPath;
        }

        protected override String LookupObjectDNByCanonicalName(IdentityParameter identity)
        {
            // Canonical name is not a valid LDAP attribute, so we need to evaluate the corresponding distinguished name
            // from the canonical name.
            string canonicalName = identity.Value;
            // The canonical name is split on '/'. The first part is resolved as a domain; after
            // that the method returns the domain DN, searches the domain for a matching object, or
            // builds a CN path.
            string[] nameParts = canonicalName.Split('/');

            string domainPart = nameParts[0].Trim();
            string ldapDomainPath;
            // A dotted first part is treated as a DNS domain name and converted with
            // FromDomainDNS. Any other first part becomes a single CN component, so 'Root/A/B'
            // gives 'CN=Root'.
            if (domainPart.Contains("."))
            {
                   ldapDomainPath = (Utility.DistinguishedName.FromDomainDNS(domainPart)).ToString();
            }
            else
            {
                ldapDomainPath = "CN=" + domainPart;
            }

            // If the domain part does not resolve, the whole lookup returns null and the remaining
            // parts are never tried.
            LegacyDirectoryObject domain = LookupObject(IdentityParameter.FromDN(ldapDomainPath));
            if (domain == null)
            {
                return null;
            }

            int nameComponentCount = nameParts.Length;
            // A name with nothing after the domain, such as 'corp.example.com' or
            // 'corp.example.com/', resolves to the domain itself.
            if ((nameComponentCount == 1) || ((nameComponentCount == 2) && (string.IsNullOrEmpty(nameParts[1]))))
            {
                return domain.DN;
            }

            // For these domain types, the last part is searched as a name under the domain. The
            // result wins only if its canonicalName equals the full input, ignoring case under the
            // current culture. Objects with the same name in other containers are therefore
            // rejected, and no match returns null.
            if ((domain is ArsActiveDirectoryObject) || (domain is ArsDomainDNSObject))
            {
                string name = nameParts[nameComponentCount - 1];
                ArsGetPreferences getPrefs = ArsGetPreferences.Default;
                getPrefs.Search.SizeLimit = 0;  // set no size limit
                getPrefs.Search.SearchRoot = IdentityParameter.FromObject(domain);
                getPrefs.Search.AddFilter(BusinessLogic.LdapFilter.AttributeEqual("name", name));
                getPrefs.Output.AddIncludedProperty("canonicalName");
                getPrefs.Output.AddIncludedProperty("distinguishedName");
                ArsSearchResults results = this.SearchForObjects(null, getPrefs);
                foreach (LegacyDirectoryObject result in results)
                {
                    if (String.Equals((String)(result.Properties["canonicalName"]), canonicalName, StringComparison.CurrentCultureIgnoreCase))
                    {
                        return result.DN;
                    }
                }
                return null;
            }

            // Other domain objects get a DN built by reversing the parts into CN components:
            // 'Root/A/B' gives 'CN=B,CN=A,CN=Root'. Parts are used as written, without the
            // trimming applied to the domain part above.
            StringBuilder sb = new StringBuilder();
            for (int i = nameComponentCount - 1; i >= 0; i--)
            {
                sb.Append("CN=" + nameParts[i]);
                if (i != 0)
                {
                    sb.Append(",");
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Returns true for every service name, so the current connection is reused in all cases.
        /// </summary>
        protected override bool UseCurrentConnection(string serviceName)
        {
            return true;
        }

        public override ArsConnectionType Type
        {
            get { return ArsConnectionType.ARS; }
        }

        /// <summary>
        /// Matches users disabled either by bit 2 of userAccountControl (the Active Directory
        /// account-disabled flag) or by msDS-UserAccountDisabled set to TRUE. Either condition is
        /// enough.
        /// </summary>
        public override BusinessLogic.LdapFilter GetUserDisabledFilter()
        {
            BusinessLogic.LdapFilter legacyDisabled = BusinessLogic.LdapFilter.AttributeAnd("userAccountControl", 2);
            BusinessLogic.LdapFilter ars2Disabled = BusinessLogic.LdapFilter.AttributeEqual("msDS-UserAccountDisabled", "TRUE");

            return BusinessLogic.LdapFilter.Or(legacyDisabled, ars2Disabled);
        }

        public override BusinessLogic.LdapFilter GetUserEnabledFilter()
        {
            // Enabled means the userAccountControl disable bit is clear or
            // msDS-UserAccountDisabled is FALSE. Either side alone satisfies the OR.
            BusinessLogic.LdapFilter legacyEnabled = BusinessLogic.LdapFilter.Not(BusinessLogic.LdapFilter.AttributeAnd("userAccountControl", 2));
            BusinessLogic.LdapFilter ars2Enabled = BusinessLogic.LdapFilter.AttributeEqual("msDS-UserAccountDisabled", "FALSE");

            return BusinessLogic.LdapFilter.Or(legacyEnabled, ars2Enabled);
        }

        /// <summary>
        /// Tests direct membership only: edsaMemberOf must hold the group's DN.
        /// </summary>
        public override BusinessLogic.LdapFilter GetMemberOfFilter(LegacyGroupObject group)
        {
            BusinessLogic.LdapFilter directMemberFilter =
                BusinessLogic.LdapFilter.AttributeEqual("edsaMemberOf", group.DN);

            BusinessLogic.LdapFilter memberOfFilter = directMemberFilter;
            return memberOfFilter;
        }

        /// <summary>
        /// Matches objects listing the group in either edsaMemberOf or edsaMemberOfIndirect, which
        /// covers direct and nested membership.
        /// </summary>
        public override BusinessLogic.LdapFilter GetIndirectMemberOfFilter(LegacyGroupObject group)
        {
            BusinessLogic.LdapFilter directMemberFilter =
                BusinessLogic.LdapFilter.AttributeEqual("edsaMemberOf", group.DN);
            BusinessLogic.LdapFilter indirectMemberFilter =
                BusinessLogic.LdapFilter.AttributeEqual("edsaMemberOfIndirect", group.DN);

            BusinessLogic.LdapFilter memberOfFilter = BusinessLogic.LdapFilter.Or(directMemberFilter, indirectMemberFilter);
            return memberOfFilter;
        }

        /// <summary>
        /// Negates only the direct edsaMemberOf test, so an object that is only an indirect member
        /// still matches.
        /// </summary>
        public override BusinessLogic.LdapFilter GetNotMemberOfFilter(LegacyGroupObject group)
        {
            BusinessLogic.LdapFilter directMemberFilter =
                BusinessLogic.LdapFilter.Not(BusinessLogic.LdapFilter.AttributeEqual("edsaMemberOf", group.DN));

            BusinessLogic.LdapFilter memberOfFilter = directMemberFilter;
            return memberOfFilter;
        }

        /// <summary>
        /// This is the negation of the indirect filter by De Morgan's law: an object matches only
        /// when the group DN is absent from both edsaMemberOf and edsaMemberOfIndirect.
        /// </summary>
        public override BusinessLogic.LdapFilter GetNotIndirectMemberOfFilter(LegacyGroupObject group)
        {
            BusinessLogic.LdapFilter directMemberFilter =
                BusinessLogic.LdapFilter.Not(BusinessLogic.LdapFilter.AttributeEqual("edsaMemberOf", group.DN));
            BusinessLogic.LdapFilter indirectMemberFilter =
                BusinessLogic.LdapFilter.Not(BusinessLogic.LdapFilter.AttributeEqual("edsaMemberOfIndirect", group.DN));

            BusinessLogic.LdapFilter memberOfFilter = BusinessLogic.LdapFilter.And(directMemberFilter, indirectMemberFilter);
            return memberOfFilter;
        }

        /// <summary>
        /// Matches groups whose edsaMember holds the object's DN; the indirect variant below adds
        /// edsaMemberIndirect with an OR.
        /// </summary>
        public override BusinessLogic.LdapFilter GetContainsMemberFilter(LegacyDirectoryObject dirObject)
        {
            return BusinessLogic.LdapFilter.AttributeEqual("edsaMember", dirObject.DN);
        }

        public override BusinessLogic.LdapFilter GetContainsIndirectMemberFilter(LegacyDirectoryObject dirObject)
        {
            BusinessLogic.LdapFilter directMemberFilter = this.GetContainsMemberFilter(dirObject);
            BusinessLogic.LdapFilter indirectMemberFilter =
                BusinessLogic.LdapFilter.AttributeEqual("edsaMemberIndirect", dirObject.DN);

            return BusinessLogic.LdapFilter.Or(directMemberFilter, indirectMemberFilter);
        }

        /// <summary>
        /// Caches the property-name map below once it has been built.
        /// </summary>
        private Hashtable _tsProperties;

        public override Hashtable TerminalServicesProperties
        {
            get
            {
                // Maps the Ts* property names to edsaWTSUserConfig* attribute names. The map is
                // built on first read, and the Hashtable uses its default comparer, so keys match
                // case-sensitively.
                if (_tsProperties == null)
                {
                    _tsProperties = new Hashtable()
                    {
                        { "TsProfilePath", "edsaWTSUserConfigTerminalServerProfilePath" },
                        { "TsHomeDirectory", "edsaWTSUserConfigTerminalServerHomeDir" },
                        { "TsHomeDrive", "edsaWTSUserConfigTerminalServerHomeDirDrive" },
                        { "TsAllowLogon", "edsaWTSUserConfigDisallowLogonTerminalServer" },
                        { "TsEnableRemoteControl", "edsaWTSUserConfigShadowingSettings" },
                        { "TsMaxDisconnectionTime", "edsaWTSUserConfigTimeoutSettingsDisconnections" },
                        { "TsMaxConnectionTime", "edsaWTSUserConfigTimeoutSettingsConnections" },
                        { "TsMaxIdleTime", "edsaWTSUserConfigTimeoutSettingsIdle" },
                        { "TsReconnectionAction", "edsaWTSUserConfigReconnectSettings" },
                        { "TsBrokenConnectionAction", "edsaWTSUserConfigBrokenTimeoutSettings" },
                        { "TsConnectClientDrivesAtLogon", "edsaWTSUserConfigDeviceClientDrives" },
                        { "TsConnectClientPrintersAtLogon", "edsaWTSUserConfigDeviceClientPrinters" },
                        { "TsDefaultToMainPrinter", "edsaWTSUserConfigDeviceDefaultPrinter" },
                        { "TsWorkDirectory", "edsaWTSUserConfigWorkingDirectory" },
                        { "TsInitialProgram", "edsaWTSUserConfigInitialProgram" }
                    };
                }
                return _tsProperties;
            }
        }

        #endregion

        #region Public Methods

        public override void SetUserPassword(LegacyUserObject user, string password)
        {
            // The password is set by writing the edsaPassword attribute on the raw object, with
            // the value exactly as given.
            user.RawObject.SetAttributeValue("edsaPassword", password);
        }

        public XslCompiledTransform DeprovisionReportTransform
        {
            get
            {
                // The transform is compiled once from the XSLT text on the change tracking log
                // configuration and then reused. A null XSLT string makes the StringReader
                // constructor throw ArgumentNullException, and an invalid stylesheet makes Load
                // throw.
                if (_deprovisionReportTransform == null)
                {
                    String deprovisionReportXslt = ChangeTrackingLogConfiguration.DeprovisionReportXslt;
                    using (StringReader sr = new StringReader(deprovisionReportXslt))
                    {
                        XmlReader xr = XmlReader.Create(sr);
                        _deprovisionReportTransform = new XslCompiledTransform();
                        _deprovisionReportTransform.Load(xr);
                    }
                }
                return _deprovisionReportTransform;
            }
        }

        public LegacyDirectoryObject AccessTemplatesContainer
        {
            get
            {
                if (_accessTemplatesContainer == null)
                {
                    // Uses a fixed container name under the configuration naming context from
                    // RootDSE; the AT Links container below follows the same pattern.
                    string accessTemplatesDN = String.Format("CN=Access Templates,{0}", this.RootDSE.ConfigurationNamingContext);
                    _accessTemplatesContainer = LookupObject(IdentityParameter.FromDN(accessTemplatesDN));
                }
                return _accessTemplatesContainer;
            }
        }

        public LegacyDirectoryObject ATLinksContainer
        {
            get
            {
                if (_atLinksContainer == null)
                {
                    string atLinksDN = String.Format("CN=AT Links,{0}", this.RootDSE.ConfigurationNamingContext);
                    _atLinksContainer = LookupObject(IdentityParameter.FromDN(atLinksDN));
                }
                return _atLinksContainer;
            }
        }

        public LegacyDirectoryObject AdamContainer
        {
            get
            {
                if (_adamContainer == null)
                {
                    // Unlike the other containers, this DN has no naming context appended. While
                    // it does not resolve, the field stays null, so each read repeats the lookup,
                    // including the read LookupObjectDNByLdapFilter makes after every miss in the
                    // default naming context.
                    string adamDN = "CN=AD LDS (ADAM)";
                    _adamContainer = LookupObject(IdentityParameter.FromDN(adamDN));
                }
                return _adamContainer;
            }
        }

        #endregion
    }
}
