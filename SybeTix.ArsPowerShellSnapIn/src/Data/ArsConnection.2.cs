/*
 * Base for directory connections. Create binds to rootDSE, picks the ARS server, AD LDS or AD
 * subclass, then fills in rootDSE and bind flags before running Initialize and loading the schema.
 * LookupObject turns an identity into a DN according to its format and binds to it. GetObject
 * falls back to SearchForObjects when that fails and rejects identities that match more than one
 * object. The naming contexts, schema and tombstone container are read lazily from rootDSE and
 * cached in fields. Subclasses supply Type and may override the account-name, UPN and
 * canonical-name lookup hooks.
 */
using System;
using System.DirectoryServices;
using System.Net;
using System.Security.Principal;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.Common;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.Data
{
    public abstract class ArsConnection
    {
        private const string WK_TOMBSTONE = "18e2ea80684f11d2b9aa00c04f79f805";
        /// <summary>
        /// Raw flag value. For ARS connections that have a service name, _GetBindFlags uses it
        /// alone in place of ServerBind.
        /// </summary>
        private const AuthenticationTypes ArsServerBind = (AuthenticationTypes)0x8000;

        /// <summary>
        /// Starts as a DummyHostServices, so DebugTrace calls work before SetHostServices replaces
        /// it.
        /// </summary>
        private IHostServices _hostServices = new DummyHostServices();
        private readonly IDirectory _directory;
        private readonly ConnectionParameters _parameters;

        private ArsRootDSEObject _rootDSE;
        private LegacyDirectoryObject _defaultNamingContext;
        private LegacyDirectoryObject _configurationNamingContext;
        private LegacyDirectoryObject _tombstoneContainer;
        private ArsDirectorySchema _schema;

        private AuthenticationTypes _bindFlags;
        private readonly IEnvironment _environment;

        /// <summary>
        /// Leaves _rootDSE and _bindFlags unset. Create assigns them after construction, so
        /// RootDSE, Schema and the naming contexts depend on the instance having come from Create.
        /// </summary>
        internal ArsConnection(IEnvironment environment, ConnectionParameters param)
        {
            _directory = environment.Directory;
            _environment = environment;
            _parameters = param;
        }

        public static ArsConnection Create(IEnvironment environment, ConnectionParameters param)
        {
            // A local tracer is needed because the connection that would hold the host services
            // does not exist yet.
            IHostServices hostServices = param.HostServices ?? new DummyHostServices();

            // Create RootDSE-object
            var bindFlags = _GetBindFlags(param);
            // A default empty credential is written back into the caller's parameters, so later
            // code finds it non-null.
            if (param.NetworkCredential == null)
                param.NetworkCredential = new NetworkCredential();

            ArsRootDSEObject rootDSE;
            try
            {
                hostServices.DebugTrace("Binding to rootDSE");
                // Any bind failure is rethrown as a general "server not exists" exception that
                // carries the original as its inner exception.
                rootDSE = (ArsRootDSEObject)LegacyDirectoryObject.CreateRootDSE(environment.Directory.BindToObject("rootDSE"));
            }
            catch (Exception ex)
            {
                hostServices.DebugTrace("FAILED");
                Exception exception = new Exception("Server not exists or could not be contacted.", ex);
                throw exception;
            }
            // Create connection

            ArsConnection conn = null;
            // UseArs picks the ARS server connection without checking rootDSE. Otherwise
            // rootDSE.IsAdam chooses between AD LDS and AD.
            if (param.UseArs)
            {
                conn = new ArsServerConnection(environment, param);
            }
            else
            {
                hostServices.DebugTrace("Check for AD LDS connection");
                if (rootDSE.IsAdam)
                {
                    conn = new ArsADAMConnection(environment, param);
                }
                else
                {
                    conn = new ArsADConnection(environment, param);
                }

            }

            if (conn == null)
                throw new Exception("Failed to create connection");

            if (param.HostServices != null)
                conn.SetHostServices(param.HostServices);

            // The link between rootDSE and the connection must be in place before Initialize. The
            // Schema getter reads SchemaDN and ExtendedRightsDN through RootDSE.
            rootDSE.SetConnection(conn);
            conn._rootDSE = rootDSE;
            conn._bindFlags = bindFlags;

            hostServices.DebugTrace("Init connection...");
            conn.Initialize();
            // Reading Schema here builds and caches the schema during Create, so a schema lookup
            // failure shows up at connection time.
            ArsDirectorySchema schema = conn.Schema;
            hostServices.DebugTrace("Init connection DONE");

            return conn;
        }

        internal void SetHostServices(IHostServices hostServices)
        {
            _hostServices = hostServices;
        }

        /// <summary>
        /// Examples: non-ARS with SSL and service "dc1" gives Secure|Encryption|ServerBind. Non-ARS
        /// without SSL or a service name gives Secure|Signing|Sealing. ARS with a service name
        /// gives only ArsServerBind. ARS without one gives None.
        /// </summary>
        private static AuthenticationTypes _GetBindFlags(ConnectionParameters parameters)
        {
            var flags = AuthenticationTypes.None;
            if (!parameters.UseArs)
            {
                if (parameters.UseSSL)
                {
                    flags =
                        AuthenticationTypes.Secure |
                        AuthenticationTypes.Encryption;
                }
                else
                {
                    flags =
                        AuthenticationTypes.Secure |
                        AuthenticationTypes.Signing |
                        AuthenticationTypes.Sealing;
                }
                if (!string.IsNullOrEmpty(parameters.ServiceName))
                    flags |= AuthenticationTypes.ServerBind;
            }
            else
            {
                if (!string.IsNullOrEmpty(parameters.ServiceName))
                    flags = ArsServerBind;
            }
            return flags;
        }

        /// <summary>
        /// Returns null when no ObjectType is set or the schema has no such class. Tombstone
        /// searches filter on objectClass only, never on objectCategory.
        /// </summary>
        private LdapFilter _GetTypeFilter(ArsGetPreferences pref)
        {
            LdapFilter typeFilter = null;
            if (pref.ObjectType != null)
            {
                var schemaClass = Schema.GetClassObject(pref.ObjectType);
                if (schemaClass != null)
                {
                    if (pref.Search.Tombstone)
                    {
                        typeFilter = LdapFilter.AttributeEqual("objectClass", schemaClass.LdapDisplayName);
                    }
                    else
                    {
                        // A class with no default category uses objectClass. A class whose
                        // category is another class uses both, e.g.
                        // (&(objectClass=user)(objectCategory=person)). A class that is its own
                        // category uses objectCategory alone.
                        var objectCategory = schemaClass.DefaultObjectCategory;
                        if (objectCategory == null)
                        {
                            typeFilter = LdapFilter.AttributeEqual("objectClass", schemaClass.LdapDisplayName);
                        }
                        else if (schemaClass.Name != objectCategory.Name)
                        {
                            typeFilter = LdapFilter.And(
                                LdapFilter.AttributeEqual("objectClass", schemaClass.LdapDisplayName),
                                LdapFilter.AttributeEqual("objectCategory", objectCategory.LdapDisplayName)
                                );
                        }
                        else
                        {
                            typeFilter = LdapFilter.AttributeEqual("objectCategory", schemaClass.LdapDisplayName);
                        }
                    }
                }
            }
            return typeFilter;
        }

        private string _LookupObjectDNBySid(string sidString)
        {
            // Builds "(objectSid=<value>)" from the SID string as given and resolves it through
            // the two-context search below.
            string filter = string.Format("({0}={1})", "objectSid", sidString);
            return LookupObjectDNByLdapFilter(filter);
        }

        private string _LookupObjectDNByGuid(string guidString)
        {
            var guid = new Guid(guidString);
            // The GUID goes in as bytes so the filter compares against the binary objectGUID
            // attribute. Guid.ToByteArray puts the first three fields in little-endian order.
            var filter = LdapFilter.AttributeEqual("objectGUID", guid.ToByteArray());
            return LookupObjectDNByLdapFilter(filter.Evaluate());
        }

        /// <summary>
        /// Runs a subtree FindOne under the default naming context first and then under the
        /// configuration naming context. The first hit's distinguishedName is returned, null if
        /// neither matches. Each searcher is disposed by its using block, and both contexts must
        /// resolve through their lazy getters.
        /// </summary>
        protected virtual string LookupObjectDNByLdapFilter(string filter)
        {
            IDirectorySearcher searcher;

            using(searcher = DefaultNamingContext.RawObject.GetSearcher())
            {
                searcher.Filter = filter;
                searcher.SearchScope = SearchScope.Subtree;
                searcher.AddAttributeToLoad("distinguishedName");
                var findOne = searcher.FindOne();
                if (findOne != null)
                {
                    return (string)findOne.GetAttributeValue("distinguishedName");
                }
            }

            using (searcher = ConfigurationNamingContext.RawObject.GetSearcher())
            {
                searcher.Filter = filter;
                searcher.SearchScope = SearchScope.Subtree;
                searcher.AddAttributeToLoad("distinguishedName");
                var findOne = searcher.FindOne();
                if (findOne != null)
                {
                    return (string)findOne.GetAttributeValue("distinguishedName");
                }
            }
            return null;
        }

        private string _LookupObjectDNByAccountName(IdentityParameter identity)
        {
            return LookupObjectDNByAccountName(identity);
        }

        private string _LookupObjectDNByUPN(IdentityParameter identity)
        {
            return LookupObjectDNByUPN(identity);
        }

        /// <summary>
        /// Translates the name to a SID through Windows account lookup and then searches by SID.
        /// Any failure, including an unknown account, yields null.
        /// </summary>
        private string _LookupObjectDNByBuiltinName(IdentityParameter identity)
        {
            var acct = new NTAccount(identity.Value);
            try
            {
                var sid = (SecurityIdentifier)acct.Translate(typeof(SecurityIdentifier));
                return _LookupObjectDNBySid(sid.Value);
            }
            catch (Exception)
            {
            }
            return null;
        }

        private string _LookupObjectDNByCanonicalName(IdentityParameter identity)
        {
            return LookupObjectDNByCanonicalName(identity);
        }

        /// <summary>
        /// DistinguishedName and PseudoDN values pass through without a directory call. Every
        /// format not listed, apart from ArsDirectoryObject which LookupObject handles first, is
        /// tried as a built-in account name.
        /// </summary>
        private string _LookupObjectDN(IdentityParameter identity)
        {
            string distinguishedName;

            switch (identity.Format)
            {
                case NameFormat.CanonicalName:
                    distinguishedName = _LookupObjectDNByCanonicalName(identity); break;
                case NameFormat.Sid:
                    distinguishedName = _LookupObjectDNBySid(identity.Value); break;
                case NameFormat.Guid:
                    distinguishedName = _LookupObjectDNByGuid(identity.Value); break;
                case NameFormat.DistinguishedName:
                    distinguishedName = identity.Value; break;
                case NameFormat.PseudoDN:
                    distinguishedName = identity.Value; break;
                case NameFormat.AccountName:
                    distinguishedName = _LookupObjectDNByAccountName(identity); break;
                case NameFormat.UserPrincipalName:
                    distinguishedName = _LookupObjectDNByUPN(identity); break;
                default:
                    distinguishedName = _LookupObjectDNByBuiltinName(identity);
                    break;
            }

            // Escapes '/' in any resolved DN except a PseudoDN before it is bound, e.g.
            // "CN=A/B,DC=x" becomes "CN=A\/B,DC=x".
            if (distinguishedName != null &&
                identity.Format != NameFormat.PseudoDN)
            {
                distinguishedName = distinguishedName.Replace("/", "\\/");
            }
            return distinguishedName;
        }

        /// <summary>
        /// Always null for ARS connections. Otherwise it binds once through a
        /// &lt;WKGUID=...,defaultNC&gt; path and caches the result. A failed bind is swallowed and
        /// leaves the field null, so the next access tries again.
        /// </summary>
        private LegacyDirectoryObject TombstoneContainer
        {
            get
            {
                if (Type == ArsConnectionType.ARS)
                    return null;

                if (_tombstoneContainer == null)
                {
                    string path = string.Format("<WKGUID={0},{1}>", WK_TOMBSTONE, DefaultNamingContext.DN);
                    try
                    {
                        IDirectoryObject rawObject = _directory.FastBindToObject(path);
                        _tombstoneContainer = LegacyDirectoryObject.Create(_environment, this, rawObject, "container");
                    }
                    catch (Exception)
                    {
                    }
                }
                return _tombstoneContainer;
            }
        }

        /// <summary>
        /// Hook that Create calls after rootDSE and bind flags are set. The base does nothing.
        /// </summary>
        protected virtual void Initialize()
        {
        }

        protected virtual bool UseCurrentConnection(string serviceName)
        {
            return true;
        }

        /// <summary>
        /// The base lookup hooks return null, so those formats resolve only in subclasses that
        /// override them.
        /// </summary>
        protected virtual string LookupObjectDNByAccountName(IdentityParameter identity)
        {
            return null;
        }

        protected virtual string LookupObjectDNByUPN(IdentityParameter identity)
        {
            return null;
        }

        protected virtual string LookupObjectDNByCanonicalName(IdentityParameter identity)
        {
            return null;
        }

        internal IHostServices HostServices
        {
            get { return _hostServices; }
        }

        /// <summary>
        /// Works on a Clone() of the preferences, so the filters and scope added below go onto that
        /// result and not onto the caller's object.
        /// </summary>
        public virtual ArsSearchResults SearchForObjects(IdentityParameter identity, ArsGetPreferences preferences)
        {
            var pref = preferences.Clone() as ArsGetPreferences;
            if (identity != null)
            {
                // A template is formatted with the identity value: "(sAMAccountName={0})" with
                // "jdoe" gives (sAMAccountName=jdoe). Without a template the value is matched
                // against DefaultSearchAttribute.
                if (pref.DefaultSearchFilterTemplate != null)
                {
                    var filter = LdapFilter.String(string.Format(
                        pref.DefaultSearchFilterTemplate, identity.Value));
                    pref.Search.AddFilter(filter);
                }
                else
                {
                    pref.Search.ObjectAttributes.SetExplicit(pref.DefaultSearchAttribute, identity.Value);
                }
            }

            var typeFilter = _GetTypeFilter(pref);
            pref.Search.AddFilter(typeFilter);

            LegacyDirectoryObject searchRoot;
            // With no explicit root, a tombstone search uses the tombstone container at one level
            // when it is available, and everything else uses the default naming context. An
            // explicit root is resolved through GetObject, which can itself run a search. An
            // unresolvable root is passed to ThrowOnInvalidIdentity.
            if (pref.Search.SearchRoot == null)
            {
                if (pref.Search.Tombstone && TombstoneContainer != null)
                {
                    searchRoot = TombstoneContainer;
                    pref.Search.SearchScope = SearchScope.OneLevel;
                }
                else
                {
                    searchRoot = DefaultNamingContext;
                }
            }
            else
            {
                searchRoot = GetObject(pref.Search.SearchRoot);
                if (searchRoot == null)
                {
                    CommonExceptionHelpers.ThrowOnInvalidIdentity(pref.Search.SearchRoot.Value);
                }
            }

            var searcher = searchRoot.RawObject.GetSearcher();

            // An attribute-scope query always runs at base scope with all referrals chased and
            // paging off. A positive size limit is raised by one.
            if (pref.Search.AttributeScopeQuery != null)
            {
                searcher.ReferralChasing = ReferralChasingOption.All;
                searcher.SearchScope = SearchScope.Base;
                searcher.AttributeScopeQuery = pref.Search.AttributeScopeQuery;
                searcher.PageSize = 0;
                if (pref.Search.SizeLimit > 0)
                    searcher.SizeLimit = pref.Search.SizeLimit + 1;
            }
            else
            {
                searcher.SearchScope = pref.Search.SearchScope;
                // A SizeLimit of 0 means unlimited results fetched in pages, with a page size of
                // 50 when none is set. Otherwise one extra result is requested: SizeLimit 10
                // becomes 11, and a PageSize of 100 is cut to 11.
                if (pref.Search.SizeLimit == 0)
                {
                    searcher.SizeLimit = 0;
                    searcher.PageSize = pref.Search.PageSize;
                    if (searcher.PageSize == 0)
                        searcher.PageSize = 50;
                }
                else
                {
                    searcher.SizeLimit = pref.Search.SizeLimit + 1;
                    searcher.PageSize = pref.Search.PageSize;
                    if (searcher.PageSize > searcher.SizeLimit)
                        searcher.PageSize = searcher.SizeLimit;
                }
            }

            if (pref.Search.Tombstone)
            {
                searcher.Tombstone = true;
            }
            searcher.AddAttributeRangeToLoad(pref.GetPropertiesToLoad());
            searcher.Filter = pref.Search.EffectiveLdapFilter;

            searcher.SecurityMasks = pref.Output.SecurityMasks;

            // The configured searcher and the modified preferences are handed to ArsSearchResults,
            // which produces the objects.
            return new ArsSearchResults(_environment, this, searcher, pref);
        }

        /// <summary>
        /// An identity that already carries an object is returned as-is. Otherwise the DN is
        /// resolved and bound. A bind failure is traced and gives null, and an empty or null DN
        /// skips binding. The pref argument is not used here.
        /// </summary>
        internal virtual LegacyDirectoryObject LookupObject(IdentityParameter identity, ArsGetPreferences pref)
        {
            if (identity.Format == NameFormat.ArsDirectoryObject)
                return identity.LegacyObject;

            LegacyDirectoryObject dirObj = null;
            string distinguishedName = _LookupObjectDN(identity);
            if (!string.IsNullOrEmpty(distinguishedName))
            {
                try
                {
                    IDirectoryObject rawObject = _directory.BindToObject(distinguishedName);
                    dirObj = LegacyDirectoryObject.Create(_environment, this, rawObject);
                }
                catch (Exception)
                {
                    HostServices.DebugTrace(string.Format("Can't bind to object: '{0}'", distinguishedName));
                }
            }
            return dirObj;
        }

        internal LegacyDirectoryObject LookupObject(IdentityParameter identity)
        {
            return LookupObject(identity, ArsGetPreferences.Default);
        }

        internal LegacyDirectoryObject GetObject(IdentityParameter identity)
        {
            return GetObject<LegacyDirectoryObject>(identity);
        }

        internal T GetObject<T>(IdentityParameter identity) where T : class
        {
            return GetObject<T>(identity, ArsGetPreferences.Default);
        }

        internal T GetObject<T>(IdentityParameter identity, string objectType) where T : class
        {
            ArsGetPreferences clone = ArsGetPreferences.Default;
            clone.ObjectType = objectType;
            return GetObject<T>(identity, clone);
        }

        /// <summary>
        /// Tries a direct lookup first. That lookup ignores pref, and a result that is not a T
        /// counts as not found. The search then counts only results that are T: the first is kept,
        /// a second throws "Ambiguous identity", and no match returns null.
        /// </summary>
        internal T GetObject<T>(IdentityParameter identity, ArsGetPreferences pref) where T : class
        {
            T obj = LookupObject(identity) as T;
            if (obj != null)
                return obj;

            var results = SearchForObjects(identity, pref);
            int count = 0;
            foreach (LegacyDirectoryObject dirObj in results)
            {
                if (count > 0 && dirObj is T)
                {
                    throw new Exception(string.Format("Ambiguous identity: '{0}'", identity.Value));
                }
                if (dirObj is T)
                {
                    obj = dirObj as T;
                    count++;
                }
            }
            return obj;
        }

        internal IDirectory Directory
        {
            get { return _directory; }
        }

        public ConnectionParameters Parameters
        {
            get { return _parameters; }
        }

        public ArsRootDSEObject RootDSE
        {
            get { return _rootDSE; }
        }

        /// <summary>
        /// Built on first access from the schema and extended-rights DNs in rootDSE. The
        /// extended-rights container is looked up through the schema object's own connection. It
        /// needs RootDSE, which only Create sets.
        /// </summary>
        internal ArsDirectorySchema Schema
        {
            get
            {
                if (_schema == null)
                {
                    _hostServices.DebugTrace("Connection: Create schema");
                    var schemaObject = LookupObject(IdentityParameter.FromDN(RootDSE.SchemaDN));
                    var extendedRightsContainer = schemaObject.Connection.LookupObject(IdentityParameter.FromDN(RootDSE.ExtendedRightsDN));
                    _schema = new ArsDirectorySchema(schemaObject, extendedRightsContainer);
                }
                return _schema;
            }
        }

        /// <summary>
        /// Cached on first access. If the lookup returns null the field stays null and the lookup
        /// runs again next time. The DN searches and default search roots depend on it.
        /// </summary>
        public LegacyDirectoryObject DefaultNamingContext
        {
            get
            {
                if (_defaultNamingContext == null)
                {
                    string distinguishedName = RootDSE.DefaultNamingContextDN;
                    _defaultNamingContext = LookupObject(IdentityParameter.FromDN(distinguishedName));
                }
                return _defaultNamingContext;
            }
        }

        public string DefaultNamingContextDN
        {
            get
            {
                return RootDSE.DefaultNamingContextDN;
            }
        }

        /// <summary>
        /// Same lazy pattern as DefaultNamingContext, using the configuration naming context DN
        /// from rootDSE. The DN searches use it as their second search root.
        /// </summary>
        public LegacyDirectoryObject ConfigurationNamingContext
        {
            get
            {
                if (_configurationNamingContext == null)
                {
                    string distinguishedName = RootDSE.ConfigurationNamingContext;
                    _configurationNamingContext = LookupObject(IdentityParameter.FromDN(distinguishedName));
                }
                return _configurationNamingContext;
            }
        }

        /// <summary>
        /// Flags computed by _GetBindFlags in Create and left at None for instances not made
        /// through Create.
        /// </summary>
        public System.DirectoryServices.AuthenticationTypes BindFlags
        {
            get { return _bindFlags; }
        }

        /// <summary>
        /// Decides the subclass kind. TombstoneContainer reads it to skip tombstone binding for ARS
        /// connections.
        /// </summary>
        public abstract ArsConnectionType Type { get; }
    }
}
