/*
 * Opens a directory connection and provides identity lookup, searching and membership filters over
 * it. Create binds the rootDSE and picks a subclass from the parameters and the rootDSE. It then
 * stores the rootDSE and bind flags on the new connection, runs Initialize, and forces the schema
 * and default naming context to load. Lookups resolve an identity to a DN and bind it through the
 * shared IDirectory. Failing that, GetObject falls back to SearchForObjects, which builds a
 * searcher from cloned preferences. The schema, naming contexts and tombstone container are loaded
 * on first use and cached in fields.
 */
using System;
using System.Collections;
using System.Net;
using System.Security.Principal;
using System.DirectoryServices;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.Common;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;
using SybeTix.ArsPowerShellSnapIn.Utility;
using IHostServices = SybeTix.ArsPowerShellSnapIn.Common.IHostServices;

namespace SybeTix.ArsPowerShellSnapIn.Data
{
	/// <summary>
	/// Subclasses supply the connection type, the user enabled and disabled filters and password
	/// setting. They may override Initialize and the account name, UPN and canonical name lookups,
	/// which return null here.
	/// </summary>
	public abstract class ArsConnection
	{
		/// <summary>
		/// Starts as a dummy so tracing works before Create passes in the caller's host services.
		/// </summary>
		private IHostServices _hostServices = new DummyHostServices();
		private readonly IDirectory _directory;

		private readonly ConnectionParameters _parameters;

		/// <summary>
		/// Set by Create right after construction. Schema, DefaultNamingContext and
		/// ConfigurationNamingContext read it, so they cannot be used before Create finishes
		/// wiring.
		/// </summary>
		private ArsRootDSEObject _rootDSE;
		private LegacyDirectoryObject _defaultNamingContext;
		private LegacyDirectoryObject _configurationNamingContext;
		private LegacyDirectoryObject _tombstoneContainer;

		// Const value from ntdsapi.h => #define GUID_DELETED_OBJECTS_CONTAINER_W L"18e2ea80-684f-11d2-b9aa-00c04f79f805"
		private const string WK_TOMBSTONE = "18e2ea80684f11d2b9aa00c04f79f805";

		private ArsDirectorySchema _schema;
		private AuthenticationTypes _bindFlags;

		private readonly IEnvironment _environment;

		internal ArsConnection(IEnvironment environment, ConnectionParameters param)
		{
			_directory = environment.Directory;
			_environment = environment;
			_parameters = param;
		}

		/// <summary>
		/// Order matters here. The rootDSE must be bound before choosing a subclass, because IsAdam
		/// drives the choice. _rootDSE and _bindFlags must be set before Initialize and before the
		/// Schema and DefaultNamingContext getters, which read them.
		/// </summary>
		static public ArsConnection Create(IEnvironment environment, ConnectionParameters param)
		{
			IHostServices hostServices = param.HostServices ?? new DummyHostServices();

			AuthenticationTypes flags = _GetBindFlags(param);

			// Writes an empty credential into the caller's parameters object, so later code can
			// rely on it being non-null.
			if (param.NetworkCredential == null)
				param.NetworkCredential = new NetworkCredential();

            ArsRootDSEObject rootDSE = null;
			try
			{
				hostServices.DebugTrace("Binding to rootDSE");

                // Any bind failure, whatever its cause, is rethrown as a generic "server not
                // contacted" error, with the original kept as the inner exception.
                rootDSE = LegacyDirectoryObject.CreateRootDSE(environment.Directory.BindToObject("rootDSE"));
			}
			catch (Exception exception)
			{
				hostServices.DebugTrace("FAILED");
				Exception exc = new Exception("Server not exists or could not be contacted.", exception);
				throw exc;
			}

			ArsConnection connection;

			// An explicit UseArs request wins. Otherwise the rootDSE decides between the ADAM and
			// the AD subclass.
			if (param.UseArs)
			{
				connection = new ArsServerConnection(environment, param);
			}
			else
			{
				//Here we need to check for AD LDS connection
				hostServices.DebugTrace("Check for AD LDS connection");

                if (rootDSE.IsAdam == true)
				{
					// ADAM -> connect.
					connection = new ArsADAMConnection(environment, param);
				}
				else
				{
					// AD -> connect.
					connection = new ArsADConnection(environment, param);
				}
			}

			if (connection == null)
				throw new Exception("Failed to create connection");

			if (param.HostServices != null)
				connection.SetHostServices(param.HostServices);

			rootDSE.SetConnection(connection);

			connection._rootDSE = rootDSE;
			connection._bindFlags = flags;

			hostServices.DebugTrace("Init connection...");

			connection.Initialize();

			// force schema creation
			{
				ArsDirectorySchema schema = connection.Schema;
			}

			hostServices.DebugTrace("Init connection DONE");

			// Only an exception from the default naming context lookup becomes "Service not
			// available". A null result is returned without error and is retried on the next
			// access.
			try
			{
				LegacyDirectoryObject defNamingContext = connection.DefaultNamingContext;
			}
			catch (Exception)
			{
				throw new Exception("Service not available");
			}

			return connection;
		}

		internal void SetHostServices(IHostServices hostServices)
		{
			_hostServices = hostServices;
		}

		/// <summary>
		/// Worked cases: without ARS, with SSL and a service name, the flags are
		/// Secure|Encryption|ServerBind. Without SSL they are Secure|Signing|Sealing, plus
		/// ServerBind if a service name is given. With ARS and no service name the flags stay None.
		/// </summary>
		private static AuthenticationTypes _GetBindFlags(ConnectionParameters parameters)
		{
			AuthenticationTypes flags = AuthenticationTypes.None;

			if (parameters.UseArs == false)
			{
				if (parameters.UseSSL)
				{
					flags = AuthenticationTypes.Secure | AuthenticationTypes.Encryption;
				}
				else
				{
					flags = AuthenticationTypes.Secure | AuthenticationTypes.Signing | AuthenticationTypes.Sealing;
				}

				if (string.IsNullOrEmpty(parameters.ServiceName) == false)
				{
					flags |= AuthenticationTypes.ServerBind;
				}
			}
			else
			{
				if (string.IsNullOrEmpty(parameters.ServiceName) == false)
					flags = (AuthenticationTypes)0x8000;
			}

			return flags;
		}

		/// <summary>
		/// Returns null when no object type is set or the class is not in the schema, so the caller
		/// adds no type clause. Example: class A with default category B gives objectClass=A AND
		/// objectCategory=B. A class that is its own default category gives only objectCategory=A.
		/// </summary>
		private LdapFilter _GetTypeFilter(ArsGetPreferences pref)
		{
			string objectClass = pref.ObjectType;

			if (objectClass == null)
				return null;

			ArsClassObject classSchemaObject = Schema.GetClassObject(objectClass);

			if (classSchemaObject == null)
				return null;

			//
			// Special handling of tombstoned object.
			//
			if (pref.Search.Tombstone)
			{
				// for tombstoned object always use class
				return LdapFilter.AttributeEqual("objectClass", classSchemaObject.LdapDisplayName);
			}

            //
            // Specify object class and constrain further by its category.
            //
            ArsClassObject defaultCategory = classSchemaObject.DefaultObjectCategory;

            if (defaultCategory == null)
            {
                return LdapFilter.AttributeEqual("objectClass", classSchemaObject.LdapDisplayName);
            }

            if (classSchemaObject.Name != defaultCategory.Name)
            {
                return LdapFilter.And(
                    LdapFilter.AttributeEqual("objectClass", classSchemaObject.LdapDisplayName),
                    LdapFilter.AttributeEqual("objectCategory", defaultCategory.LdapDisplayName));
            }
            else
            {
                return LdapFilter.AttributeEqual("objectCategory", classSchemaObject.LdapDisplayName);
            }
		}

		/// <summary>
		/// The SID string is put into the filter text unchanged.
		/// </summary>
		private string _LookupObjectDNBySid(string sidString)
		{
			string filter = string.Format("({0}={1})", "objectSid", sidString);
			return LookupObjectDNByLdapFilter(filter);
		}

		private string _LookupObjectDNByGuid(string guidString)
		{
			Guid guid = new Guid(guidString);
			// The GUID is matched by its byte form, so the filter compares the binary objectGUID
			// value rather than the text form.
			LdapFilter guidFilter = LdapFilter.AttributeEqual("objectGUID", guid.ToByteArray());

			return LookupObjectDNByLdapFilter(guidFilter.Evaluate());
		}

		/// <summary>
		/// Searches the whole domain subtree first, then the configuration naming context subtree.
		/// It returns the distinguishedName of the first hit in either, or null when both miss.
		/// Both searchers are disposed by the using blocks.
		/// </summary>
		protected virtual string LookupObjectDNByLdapFilter(string filter)
		{
			// look for the filter in the domain first.
			using (IDirectorySearcher searcher = DefaultNamingContext.RawObject.GetSearcher())
			{
				searcher.Filter = filter;
				searcher.SearchScope = SearchScope.Subtree;
				searcher.AddAttributeToLoad("distinguishedName");

				ISearchResult result = searcher.FindOne();
				if (result != null)
				{
					return (string)result.GetAttributeValue("distinguishedName");
				}
			}

			// if not found, look in the forest
		    using (IDirectorySearcher searcher = ConfigurationNamingContext.RawObject.GetSearcher())
		    {
		        searcher.Filter = filter;
		        searcher.SearchScope = SearchScope.Subtree;
		        searcher.AddAttributeToLoad("distinguishedName");

		        ISearchResult result = searcher.FindOne();
		        if (result != null)
		        {
		            return (string)result.GetAttributeValue("distinguishedName");
		        }
		        return null;
		    }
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
		/// Used for any name format not handled elsewhere. Windows translates the name to a SID,
		/// which is then looked up like a Sid identity. Any translation or lookup exception yields
		/// null.
		/// </summary>
		private string _LookupObjectDNByBuiltinName(IdentityParameter identity)
		{
			NTAccount account = new NTAccount(identity.Value);

			try
			{
				SecurityIdentifier sid = (SecurityIdentifier)account.Translate(typeof(SecurityIdentifier));
				return _LookupObjectDNBySid(sid.Value);
			}
			catch (Exception)
			{
				// Identifier cant be resolved in host AD forest
			}

			// Cannot find the DN in current forest.
			return null;
		}

		private string _LookupObjectDNByCanonicalName(IdentityParameter identity)
		{
			return LookupObjectDNByCanonicalName(identity);
		}

		/// <summary>
		/// Maps each name format to a DN-returning strategy. DistinguishedName and PseudoDN values
		/// are passed through unchanged.
		/// </summary>
		private string _LookupObjectDN(IdentityParameter identity)
		{
			string result;

			switch (identity.Format)
			{
				case NameFormat.CanonicalName:
					result = _LookupObjectDNByCanonicalName(identity);
					break;

				case NameFormat.Sid:
					result = _LookupObjectDNBySid(identity.Value);
					break;

				case NameFormat.Guid:
					result = _LookupObjectDNByGuid(identity.Value);
					break;

				case NameFormat.DistinguishedName:
					result = identity.Value;
					break;

				case NameFormat.PseudoDN:
					result = identity.Value;
					break;

				case NameFormat.AccountName:
					result = _LookupObjectDNByAccountName(identity);
					break;

				case NameFormat.UserPrincipalName:
					result = _LookupObjectDNByUPN(identity);
					break;

				default:
					result = _LookupObjectDNByBuiltinName(identity);
					break;
			}

			// Escapes each slash, except in pseudo-DNs, before the result is bound as a path. For
			// example, CN=a/b,DC=x becomes CN=a\/b,DC=x.
			if (result != null && identity.Format != NameFormat.PseudoDN)
			{
				result = result.Replace("/", "\\/");
			}
			return result;
		}

		/// <summary>
		/// Always null for ARS connections. Otherwise binds the well-known deleted objects
		/// container under the default naming context. A failed bind is swallowed and leaves the
		/// field null, so the next access tries again.
		/// </summary>
		private LegacyDirectoryObject TombstoneContainer
		{
			get
			{
				if (Type == ArsConnectionType.ARS)
					return null;

				if (_tombstoneContainer == null)
				{
					string containerDN = String.Format("<WKGUID={0},{1}>", WK_TOMBSTONE, DefaultNamingContext.DN);
					try
					{
						IDirectoryObject directoryObject = _directory.FastBindToObject(containerDN);

						_tombstoneContainer = LegacyDirectoryObject.Create(_environment, this, directoryObject, "container");
					}
					catch(Exception)
					{
					}
				}
				return _tombstoneContainer;
			}
		}

		protected virtual void Initialize()
		{
		}

		protected virtual bool UseCurrentConnection(string serviceName)
		{
			return true;
		}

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

		public abstract LdapFilter GetUserEnabledFilter();
		public abstract LdapFilter GetUserDisabledFilter();

		public abstract void SetUserPassword(LegacyUserObject user, string password);

		internal IHostServices HostServices
		{
			get { return _hostServices; }
		}

		/// <summary>
		/// Works on a clone so the caller's preferences are not changed by the filters, scope and
		/// root set below. With an identity, either the template gets the value at {0} or the
		/// default attribute is matched exactly. A null identity adds no identity clause.
		/// </summary>
		public virtual ArsSearchResults SearchForObjects(IdentityParameter identity, ArsGetPreferences preferences)
		{
			ArsGetPreferences pref = preferences.Clone() as ArsGetPreferences;

			if (identity != null)
			{
				if (pref.DefaultSearchFilterTemplate != null)
				{
					LdapFilter filter = LdapFilter.String(string.Format(pref.DefaultSearchFilterTemplate, identity.Value));
					pref.Search.AddFilter(filter);
				}
				else
				{
					pref.Search.ObjectAttributes.SetExplicit(pref.DefaultSearchAttribute, identity.Value);
				}
			}

			// type filter
			LdapFilter typeFilter = this._GetTypeFilter(pref);
			pref.Search.AddFilter(typeFilter);

			LegacyDirectoryObject baseObject = null;

			// With no explicit root, a tombstone search whose container is reachable searches one
			// level in that container. Every other search starts at the default naming context.
			if (pref.Search.SearchRoot == null)
			{
				// no explicit search root specified
				// search the tombstone container if we're searching tombstoned objects
				if (pref.Search.Tombstone && TombstoneContainer != null)
				{
					baseObject = TombstoneContainer;
					pref.Search.SearchScope = SearchScope.OneLevel;
				}
				else
					baseObject = DefaultNamingContext;
			}
			else
			{
				// GetObject may itself call SearchForObjects when binding fails. An unresolvable
				// root is reported as an invalid identity.
				baseObject = GetObject(pref.Search.SearchRoot);

				if (baseObject == null)
					CommonExceptionHelpers.ThrowOnInvalidIdentity(pref.Search.SearchRoot.Value);
			}

			IDirectorySearcher searcher = baseObject.RawObject.GetSearcher();

			// An attribute-scoped query runs at base scope without paging. The size limit is
			// raised by one so that getting one extra result shows the limit was exceeded.
			if (pref.Search.AttributeScopeQuery != null)
			{
				searcher.ReferralChasing = ReferralChasingOption.All;
				searcher.SearchScope = SearchScope.Base;
				searcher.AttributeScopeQuery = pref.Search.AttributeScopeQuery;
				searcher.PageSize = 0;
				// attribute-scoped query and size limits are somewhat at odds.
				// since not using paging in Attribute-scoped queries.
				if (pref.Search.SizeLimit > 0)
				{
					// add 1 to the size limit so we can detect an actual violation.
					searcher.SizeLimit = pref.Search.SizeLimit + 1;
				}
			}
			else
			{
				searcher.SearchScope = pref.Search.SearchScope;
				// Zero means no limit, so paging is used with a default page size when none is
				// given. Example: SizeLimit 10 with PageSize 100 gives searcher SizeLimit 11 and
				// PageSize 11.
				if (pref.Search.SizeLimit == 0)
				{
					searcher.SizeLimit = 0;
					searcher.PageSize = pref.Search.PageSize;
					if (searcher.PageSize == 0)
					{
						searcher.PageSize = 50;
					}
				}
				else
				{
					searcher.SizeLimit = pref.Search.SizeLimit + 1;
					searcher.PageSize = pref.Search.PageSize;
					if (searcher.PageSize > searcher.SizeLimit)
					{
						searcher.PageSize = searcher.SizeLimit;
					}
				}
			}

			if (pref.Search.Tombstone)
				searcher.Tombstone = true;

			searcher.AddAttributeRangeToLoad(pref.GetPropertiesToLoad());

			searcher.Filter = pref.Search.EffectiveLdapFilter;

			searcher.SecurityMasks = pref.Output.SecurityMasks;

			// The searcher is handed to ArsSearchResults together with the cloned preferences and
			// is not disposed in this method.
			return new ArsSearchResults(_environment, this, searcher, pref);
		}

		/// <summary>
		/// An identity that already wraps a directory object is returned as is. Otherwise the DN is
		/// resolved and bound. Returns null when no DN is found or the bind fails, and a bind
		/// failure is only traced.
		/// </summary>
		public virtual LegacyDirectoryObject LookupObject(IdentityParameter identity, ArsGetPreferences pref)
		{
			if (identity.Format == NameFormat.ArsDirectoryObject)
				return identity.LegacyObject;

			LegacyDirectoryObject targetLegacyObject = null;
			string pseudoDN = _LookupObjectDN(identity);

			if (string.IsNullOrEmpty(pseudoDN) == false)
			{
				try
				{
					IDirectoryObject target = _directory.BindToObject(pseudoDN);
					targetLegacyObject = LegacyDirectoryObject.Create(_environment, this, target);
				}
				catch (Exception)
				{
					// Can't bind to object.
					HostServices.DebugTrace(string.Format("Can't bind to object: '{0}'", pseudoDN));
				}
			}

			return targetLegacyObject;
		}

		public LegacyDirectoryObject LookupObject(IdentityParameter identity)
		{
			ArsGetPreferences pref = ArsGetPreferences.Default;
			return LookupObject(identity, pref);
		}

		public LegacyDirectoryObject GetObject(IdentityParameter identity)
		{
			return GetObject<LegacyDirectoryObject>(identity);
		}

		public T GetObject<T>(IdentityParameter identity) where T : class
		{
			return GetObject<T>(identity, ArsGetPreferences.Default);
		}

		public T GetObject<T>(IdentityParameter identity, string objectType) where T : class
		{
			ArsGetPreferences defPref = ArsGetPreferences.Default;
			defPref.ObjectType = objectType;

			T result = GetObject<T>(identity, defPref);
			return result;
		}

		/// <summary>
		/// Tries a direct lookup with default preferences first. Only if that gives nothing of type
		/// T is the search run with pref. Search results of other types are ignored. A second
		/// result of type T throws, and none gives null.
		/// </summary>
		public T GetObject<T>(IdentityParameter identity, ArsGetPreferences pref) where T : class
		{
			// try first that we can bind to identity.
			{
				T tmpObject = LookupObject(identity) as T;

				if (tmpObject != null)
				{
					return tmpObject;
				}
			}

			// try search forest for the object.
			ArsSearchResults searchResults = this.SearchForObjects(identity, pref);

			int count = 0;

			T result = null;

			foreach (LegacyDirectoryObject resultObject in searchResults)
			{
				// Throws on a further T once one T has been taken; results of other types are
				// skipped.
				if (count > 0 && resultObject is T)
					throw new Exception(String.Format("Ambiguous identity: '{0}'", identity.Value));

				if (resultObject is T)
				{
					result = resultObject as T;
					++count;
				}
			}

			return result;
		}

		public LegacyDirectoryObject BindToDirectoryEntry(IDirectoryObject directoryObject)
		{
			return LegacyDirectoryObject.Create(_environment, this, directoryObject);
		}

		/// <summary>
		/// Matches objects listing the group in memberOf or having its primary group token as
		/// primaryGroupId. Primary group membership is not recorded in memberOf.
		/// </summary>
		public virtual LdapFilter GetMemberOfFilter(LegacyGroupObject group)
		{
			return LdapFilter.Or(LdapFilter.AttributeEqual("memberOf", group.DN), LdapFilter.AttributeEqual("primaryGroupId", group.PrimaryGroupToken.ToString()));
		}

		/// <summary>
		/// Same as GetMemberOfFilter, but memberOf uses the chain match in place of direct
		/// equality. The primary group clause is unchanged.
		/// </summary>
		public virtual LdapFilter GetIndirectMemberOfFilter(LegacyGroupObject group)
		{
			return LdapFilter.Or(LdapFilter.AttributeChainEqual("memberOf", group.DN), LdapFilter.AttributeEqual("primaryGroupId", group.PrimaryGroupToken.ToString()));
		}

		/// <summary>
		/// Negation of GetMemberOfFilter, written by De Morgan's law as an AND of two NOT clauses.
		/// </summary>
		public virtual LdapFilter GetNotMemberOfFilter(LegacyGroupObject group)
		{
			return LdapFilter.And(LdapFilter.Not(LdapFilter.AttributeEqual("memberOf", group.DN)), LdapFilter.Not(LdapFilter.AttributeEqual("primaryGroupId", group.PrimaryGroupToken.ToString())));
		}

		public virtual LdapFilter GetNotIndirectMemberOfFilter(LegacyGroupObject group)
		{
			return LdapFilter.And(LdapFilter.Not(LdapFilter.AttributeChainEqual("memberOf", group.DN)), LdapFilter.Not(LdapFilter.AttributeEqual("primaryGroupId", group.PrimaryGroupToken.ToString())));
		}

		/// <summary>
		/// Finds groups that contain the object. Groups listing its DN in member are matched, or,
		/// if the object has a primary group SID, the group whose binary objectSid equals it.
		/// Without a primary group SID only the member clause is used.
		/// </summary>
		public virtual LdapFilter GetContainsMemberFilter(LegacyDirectoryObject dirObject)
		{
			LdapFilter groupIdFilter = null;

			SecurityIdentifier sid = dirObject.PrimaryGroupSid;

			if (sid != null)
			{
				// The SID is converted to its binary form because objectSid is compared as bytes.
				byte[] result = new byte[sid.BinaryLength];
				sid.GetBinaryForm(result, 0);

				LdapFilter sidFilter = LdapFilter.AttributeEqual("objectSid", result);
				groupIdFilter = sidFilter;
			}

			LdapFilter memberFilter = LdapFilter.AttributeEqual("member", dirObject.DN);

			if (groupIdFilter != null)
				return LdapFilter.Or(memberFilter, groupIdFilter);

			return memberFilter;
		}

		/// <summary>
		/// Same as GetContainsMemberFilter, but the member clause uses the chain match.
		/// </summary>
		public virtual LdapFilter GetContainsIndirectMemberFilter(LegacyDirectoryObject dirObject)
		{
			LdapFilter groupIdFilter = null;

			SecurityIdentifier sid = dirObject.PrimaryGroupSid;

			if (sid != null)
			{
				byte[] result = new byte[sid.BinaryLength];
				sid.GetBinaryForm(result, 0);

				LdapFilter sidFilter = LdapFilter.AttributeEqual("objectSid", result);
				groupIdFilter = sidFilter;
			}

			LdapFilter memberFilter = LdapFilter.AttributeChainEqual("member", dirObject.DN);

			if (groupIdFilter != null)
				return LdapFilter.Or(memberFilter, groupIdFilter);

			return memberFilter;
		}

		public virtual Hashtable TerminalServicesProperties
		{
			get
			{
				// derived class will have to return
				// a good hashtable containing information
				// for determining terminal server support.
				return null;
			}
		}

		public IDirectory Directory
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

		public AuthenticationTypes BindFlags
		{
			get { return _bindFlags; }
		}

		/// <summary>
		/// Loaded on first access by binding the schema and extended-rights containers named in the
		/// rootDSE. It needs _rootDSE, so it only works after Create has set it.
		/// </summary>
		public ArsDirectorySchema Schema
		{
			get
			{
				if (_schema == null)
				{
					HostServices.DebugTrace("Connection: Create schema");

					LegacyDirectoryObject schemaContainer = LookupObject(IdentityParameter.FromDN(RootDSE.SchemaDN));
					LegacyDirectoryObject extendedRightsContainer = schemaContainer.Connection.LookupObject(IdentityParameter.FromDN(RootDSE.ExtendedRightsDN));

					_schema = new ArsDirectorySchema(schemaContainer, extendedRightsContainer);
				}

				return _schema;
			}
		}

		/// <summary>
		/// A null lookup result is not cached, so each access retries until a bind succeeds.
		/// </summary>
		public LegacyDirectoryObject DefaultNamingContext
		{
			get
			{
				if (_defaultNamingContext == null)
				{
					string defNamingContextDN = RootDSE.DefaultNamingContextDN;
					_defaultNamingContext = LookupObject(IdentityParameter.FromDN(defNamingContextDN));
				}

				return _defaultNamingContext;
			}
		}

		/// <summary>
		/// Used by LookupObjectDNByLdapFilter as the second search base after the domain.
		/// </summary>
		public LegacyDirectoryObject ConfigurationNamingContext
		{
			get
			{
				if (_configurationNamingContext == null)
				{
					string confNamingContextDN = RootDSE.ConfigurationNamingContext;
					_configurationNamingContext = LookupObject(IdentityParameter.FromDN(confNamingContextDN));
				}

				return _configurationNamingContext;
			}
		}

		public abstract ArsConnectionType Type
		{
			get;
		}
	}

	public sealed class ArsADAMConnection : ArsConnection
	{
		private readonly int _portNumber;
		private readonly string _serverName;

		/// <summary>
		/// Sets IsAdam on the shared parameters object. It splits ServiceName at ':', e.g.
		/// "host:50000" gives server "host" and port 50000. Without a non-empty port token the
		/// default port is kept. ServiceName must be non-null.
		/// </summary>
		internal ArsADAMConnection(IEnvironment environment, ConnectionParameters param)
			: base(environment, param)
		{
			Parameters.IsAdam = true;

			string[] tokens = param.ServiceName.Split(':');
			_portNumber = 389;

			if (tokens.Length > 1)
			{
				if (string.IsNullOrEmpty(tokens[1]) == false)
				{
					int.TryParse(tokens[1], out _portNumber);
				}
			}
			_serverName = tokens[0];
		}

		public int Port
		{
			get { return _portNumber; }
		}

		public string ServerName
		{
			get { return _serverName; }
		}

		public override LdapFilter GetUserDisabledFilter()
		{
			// Matches only objects whose disabled attribute is TRUE.
			return LdapFilter.AttributeEqual("msDS-UserAccountDisabled", "TRUE");
		}

		public override LdapFilter GetUserEnabledFilter()
		{
			// By LDAP NOT semantics, objects without msDS-UserAccountDisabled also count as
			// enabled.
			return LdapFilter.Not(GetUserDisabledFilter());
		}

		/// <summary>
		/// Clear-text encoding is chosen unless the bind flags include Encryption, which
		/// _GetBindFlags sets only when SSL is requested. The port comes from ServiceName.
		/// </summary>
		public override void SetUserPassword(LegacyUserObject user, string password)
		{
			PasswordEncodingMethod encode = PasswordEncodingMethod.PasswordEncodingClear;

			if ((BindFlags & AuthenticationTypes.Encryption) == AuthenticationTypes.Encryption)
			{
				encode = PasswordEncodingMethod.PasswordEncodingSsl;
			}

			user.RawObject.Options.PasswordEncoding = encode;
			user.RawObject.Options.PasswordPort = Port;
			user.RawObject.SetPassword(password);
		}

		public override SybeTix.ArsPowerShellSnapIn.Data.ArsConnectionType Type
		{
			get { return ArsConnectionType.ADAM; }
		}

		protected override string LookupObjectDNByCanonicalName(IdentityParameter identity)
		{
			// Cannot use LDAPFilter for Canonical name searches. So query
			// the server for all objects where name equals the last portion of
			// the canonical name. Because canonical name is unique, this
			// will resolve it.
			string canonicalName = identity.Value;
			// Example: "corp/Users/Ann" searches for name=Ann. The first result whose
			// canonicalName equals the full input, compared case-insensitively in the current
			// culture, gives the DN.
			string[] tokens = canonicalName.Split('/');
			int length = tokens.Length;
			string name = tokens[length - 1];

			ArsGetPreferences preferences = ArsGetPreferences.Default;
			// Zero removes the size limit, so every same-named object is checked before giving up.
			preferences.Search.SizeLimit = 0;
			preferences.Search.AddFilter(LdapFilter.AttributeEqual("name", name));
			preferences.Output.AddIncludedProperty("canonicalName");
			preferences.Output.AddIncludedProperty("distinguishedName");

			// no object type specified since some objects (e.g., computers)
			// can be found using a different name.
			ArsSearchResults searchResults = SearchForObjects(null, preferences);

			foreach (LegacyDirectoryObject resultObject in searchResults)
			{
				if (string.Equals((string)resultObject.Properties["canonicalName"], canonicalName, StringComparison.CurrentCultureIgnoreCase))
				{
					return resultObject.DN;
				}
			}
			// not found
			return null;
		}
	}
}
