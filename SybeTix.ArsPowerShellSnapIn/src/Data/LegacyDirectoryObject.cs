/*
 * Wraps a directory object found either by a search result or by a bound directory entry, and
 * picks a typed subclass from its most specific object class. An object built from a search result
 * answers attribute reads from that result. When it needs something the result lacks, it binds: it
 * looks itself up again by DN and drops the search result. Reads, writes, security changes and
 * PowerShell output all go through the same attribute lookup. Nested types expose link, schema and
 * class objects, and an enumerable view of attribute names.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.DirectoryServices;
using System.DirectoryServices.Protocols;
using System.Management.Automation;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Schema;
using SybeTix.ArsPowerShellSnapIn.Common;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;
using SybeTix.ArsPowerShellSnapIn.UI;
using SybeTix.ArsPowerShellSnapIn.Utility;

namespace SybeTix.ArsPowerShellSnapIn.Data
{
public class LegacyDirectoryObject : AdsiConnection, IGenericDirectoryObject
{
	/// <summary>
	/// Set only while the object is unbound; Bind clears it once a directory object has been looked
	/// up, and from then on Path, Properties and GetPSObject read from the entry instead.
	/// </summary>
	private ISearchResult _searchResult;
	private ArsConnection _connection;
	private ArsObjectSecurity _security;
	private readonly IDirectory _directory;

	/// <summary>
	/// Null until the object is bound; Bind is the only place in this class that fills it after
	/// construction.
	/// </summary>
	private IDirectoryObject _directoryObject;
	private readonly IEnvironment _environment;

	/// <summary>
	/// Matches the class name case-sensitively against fixed names, so "inetOrgPerson" yields a
	/// LegacyUserObject and "User" falls to the default. A null or unmatched name yields a plain
	/// LegacyDirectoryObject. Exactly one of directoryObject and searchResult is passed by the
	/// public Create overloads.
	/// </summary>
	private static LegacyDirectoryObject _InternalCreate(IEnvironment environment, ArsConnection connection,
		string className, IDirectoryObject directoryObject, ISearchResult searchResult)
	{
		if (className == null)
			return new LegacyDirectoryObject(environment, connection, directoryObject, searchResult);

		switch (className)
		{
			case "classSchema":
				return new ArsClassObject(environment, connection, directoryObject, searchResult);
			case "propertySchema":
			case "attributeSchema":
				return new ArsPropertyObject(environment, connection, directoryObject, searchResult);
			case "user":
			case "inetOrgPerson":
				return new LegacyUserObject(environment, connection, directoryObject, searchResult);
			case "group":
				return new LegacyGroupObject(environment, connection, directoryObject, searchResult);
			case "computer":
				return new LegacyComputerObject(environment, connection, directoryObject, searchResult);
			case "msDS-PasswordSettings":
				return new LegacyPasswordSettingObject(environment, connection, directoryObject, searchResult);
			case "msDS-PasswordSettingsContainer":
				return new ArsPSOContainerObject(environment, connection, directoryObject, searchResult);
			case "foreignSecurityPrincipal":
				return new ArsForeignSecurityPrincipalObject(environment, connection, directoryObject, searchResult);
			case "domainDNS":
				return new ArsDomainDNSObject(environment, connection, directoryObject, searchResult);
			case "edsRequestStorageConfiguration":
				return new ArsRequestStorageConfigurationObject(environment, connection, directoryObject, searchResult);
			case "controlAccessRight":
				return new ArsExtendedRightObject(environment, connection, directoryObject, searchResult);
			case "edsAccessTemplate":
				return new ArsAccessTemplateObject(environment, connection, directoryObject, searchResult);
			case "edsACE":
				return new ArsATLinkObject(environment, connection, directoryObject, searchResult);
			case "edsDomainsCollection":
				return new ArsActiveDirectoryObject(environment, connection, directoryObject, searchResult);
			default:
				return new LegacyDirectoryObject(environment, connection, directoryObject, searchResult);
		}
	}

	/// <summary>
	/// Only the directory object is set; connection, environment and directory stay null, so
	/// members that reach through Connection or Directory cannot be used on such an instance.
	/// </summary>
	internal LegacyDirectoryObject(IDirectoryObject directoryObject)
	{
		this._directoryObject = directoryObject;
	}

	internal LegacyDirectoryObject(IEnvironment environment, ArsConnection connection,
		IDirectoryObject directoryObject, ISearchResult searchResult)
	{
		this._connection = connection;
		this._directoryObject = directoryObject;
		this._searchResult = searchResult;
		this._directory = environment.Directory;
		this._environment = environment;
	}

	/// <summary>
	/// Uses the last objectClass value as the class, so values top, person, organizationalPerson,
	/// user give "user". With no objectClass in the result, the name is null and the base type is
	/// built. The new object is unbound.
	/// </summary>
	public static LegacyDirectoryObject Create(IEnvironment environment, ArsConnection connection, ISearchResult searchResult)
	{
		string className = null;
		if (searchResult.Contains("objectClass"))
		{
			object[] objectClasses = QConvert.ToArray(searchResult.GetAttributeValue("objectClass"));
			className = (string)objectClasses[objectClasses.Length - 1];
		}
		return _InternalCreate(environment, connection, className, null, searchResult);
	}

	public static ArsRootDSEObject CreateRootDSE(IDirectoryObject dirObject)
	{
		// Loads the entry's property cache before wrapping it, so the root DSE values are present
		// when first read.
		dirObject.GetInfo();
		return new ArsRootDSEObject(dirObject);
	}

	public static LegacyDirectoryObject Create(IEnvironment environment, ArsConnection connection, IDirectoryObject directoryObject)
	{
		// The class comes from the bound entry's schema class name rather than from objectClass
		// values.
		string className = directoryObject.DirectoryEntry.SchemaClassName;
		var obj = _InternalCreate(environment, connection, className, directoryObject, null);
		return obj;
	}

	/// <summary>
	/// Skips reading the class from the entry and trusts the caller's name, including null, which
	/// gives the base type.
	/// </summary>
	public static LegacyDirectoryObject Create(IEnvironment environment, ArsConnection connection, IDirectoryObject directoryObject, string className)
	{
		var obj = _InternalCreate(environment, connection, className, directoryObject, null);
		return obj;
	}

	internal void SetConnection(ArsConnection connection)
	{
		_connection = connection;
	}

	/// <summary>
	/// Reads the search result first. If the attribute is not there, the DirectoryEntry getter
	/// calls Bind, which may replace the search result with a bound entry. The entry's cache is
	/// refreshed for just this attribute when it is missing, then read with InvokeGet. A
	/// COMException, or having neither source, gives null rather than an error.
	/// </summary>
	protected object GetAttributeValue(string attributeName)
	{
		try
		{
			if (_searchResult != null && _searchResult.Contains(attributeName))
				return _searchResult.GetAttributeValue(attributeName);

			if (DirectoryEntry != null)
			{
				if (!DirectoryEntry.Properties.Contains(attributeName))
					DirectoryEntry.RefreshCache(new[] { attributeName });

				return DirectoryEntry.InvokeGet(attributeName);
			}

			return null;
		}
		catch (System.Runtime.InteropServices.COMException)
		{
			// The requested attribute does not exist.
			return null;
		}
	}

	/// <summary>
	/// Goes through RawObject, so an unbound object is bound first. CommitChanges is the step in
	/// this class that calls SetInfo on the same object.
	/// </summary>
	protected void SetAttributeValue(string attributeName, object value)
	{
		RawObject.SetAttributeValue(attributeName, value);
	}

	protected void SetAttributeValue(string attributeName, object[] values)
	{
		RawObject.SetAttributeValue(attributeName, values);
	}

	protected void RefreshCache(string[] properties)
	{
		DirectoryEntry.RefreshCache(properties);
	}

	/// <summary>
	/// Does nothing while unbound, because the search result already carries the loaded values.
	/// When bound, it refreshes the cache with the attributes the preferences choose for this
	/// object's class schema.
	/// </summary>
	protected void LoadProperties(ArsGetPreferences pref)
	{
		if (_directoryObject != null)
			RefreshCache(pref.GetPropertiesToLoad(ClassSchema));
	}

	/// <summary>
	/// An absent attribute counts as not deleted.
	/// </summary>
	internal bool IsDeleted
	{
		get
		{
			// The "isDeleted" attribute is set in the case of Deleted Object
			object value = GetAttributeValue("isDeleted");
			if (value == null)
				return false;
			return (bool)value;
		}
	}
	protected IEnvironment Environment
	{
		get { return _environment; }
	}

	public IDirectory Directory
	{
		get { return _directory; }
	}

	/// <summary>
	/// Binds lazily; stays null when there is no search result to rebind from or the lookup finds
	/// nothing.
	/// </summary>
	public IDirectoryObject RawObject
	{
		get
		{
			Bind();
			return _directoryObject;
		}
	}

	public virtual object this[string propertyName]
	{
		get
		{
			return GetAttributeValue(propertyName);
		}
	}

	public string[] MemberOf
	{
		get
		{
			return GetAttributeValue("memberOf").ToStringArray();
		}
	}

	public int PrimaryGroupId
	{
		get
		{
			var result = GetAttributeValue("primaryGroupId");
			// An absent attribute reads as 0, which PrimaryGroupSid treats as "no primary group".
			return (result == null) ? 0 : (int)result;
		}
	}

	/// <summary>
	/// Appends the relative ID to the domain SID: a domain SID of S-1-5-21-1-2-3 and id 513 give
	/// S-1-5-21-1-2-3-513.
	/// </summary>
	public System.Security.Principal.SecurityIdentifier PrimaryGroupSid
	{
		get
		{
			if (PrimaryGroupId == 0)
				return null;
			var domainSid = Domain.Sid;
			string sid = domainSid + "-" + PrimaryGroupId;
			return new System.Security.Principal.SecurityIdentifier(sid);
		}
	}

	public IObjectCache Cache
	{
		get
		{
			throw new NotImplementedException();
		}
	}

	public virtual string DN
	{
		get
		{
			return AdsPath.GetDN(Path);
		}
	}

	public virtual string Path
	{
		get
		{
			// The search result's path is used while it is held, which avoids binding just to get
			// the path.
			if (_searchResult != null)
				return _searchResult.Path;

			if (RawObject == null)
				return null;

			return RawObject.Path;
		}
	}

	/// <summary>
	/// objectClass may come back as an array or a single string; for an array the last value is
	/// taken, matching Create.
	/// </summary>
	public virtual string ClassName
	{
		get
		{
			try
			{
				object value = GetAttributeValue("objectClass");
				var values = value as object[];
				if (values != null)
					return (string)values[values.Length - 1];
				return (string)value;
			}
			catch (System.Runtime.InteropServices.COMException)
			{
				// The requested attribute does not exist.
				return null;
			}
		}
	}

	public string Type
	{
		get { return ClassName; }
	}

	/// <summary>
	/// ADAM connections always count. On ARS connections the answer depends on
	/// edsvaNamingContextType equalling 3; other connection types give false.
	/// </summary>
	public bool IsAdamObject
	{
		get
		{
			if (Connection.Type == ArsConnectionType.ADAM)
				return true;
			if (Connection.Type == ArsConnectionType.ARS)
			{
				var contextType = (int)GetAttributeValue("edsvaNamingContextType");
				if (contextType == 3)
					return true;
			}
			return false;
		}
	}

	public virtual string Name
	{
		get { return new DistinguishedName(DN).Name; }
	}

	public string CanonicalName
	{
		get { return (string)GetAttributeValue("canonicalName"); }
	}

	public DateTime CreationDate
	{
		// whenCreated is converted to local time before it is returned; ModificationDate does the
		// same with whenChanged.
		get { return ((DateTime)GetAttributeValue("whenCreated")).ToLocalTime(); }
	}

	public string Description
	{
		get { return (string)GetAttributeValue("description"); }
	}

	public string DisplayName
	{
		get { return (string)GetAttributeValue("displayName"); }
	}

	public string LdapDisplayName
	{
		get { return (string)GetAttributeValue("lDAPDisplayName"); }
	}

	public string Notes
	{
		get { return (string)GetAttributeValue("info"); }
	}

	/// <summary>
	/// Returns Guid.Empty when objectGUID is absent rather than failing.
	/// </summary>
	public virtual Guid Guid
	{
		get
		{
			var value = (byte[])GetAttributeValue("objectGUID");
			if (value == null)
				return Guid.Empty;
			return new Guid(value);
		}
	}

	public virtual System.Security.Principal.SecurityIdentifier Sid
	{
		get
		{
			throw new NotImplementedException();
		}
	}

	public DateTime ModificationDate
	{
		get { return ((DateTime)GetAttributeValue("whenChanged")).ToLocalTime(); }
	}

	public string LastKnownParent
	{
		get { return (string)GetAttributeValue("lastKnownParent"); }
	}

	/// <summary>
	/// A new wrapper is made on each access; it holds no values of its own and reads through this
	/// object on every use.
	/// </summary>
	public ArsObjectProperties Properties
	{
		get { return new ArsObjectProperties(this); }
	}

	public ArsConnection Connection
	{
		get { return _connection; }
	}

	/// <summary>
	/// Binds first, so reading this property can turn an unbound object into a bound one; null if
	/// binding did not succeed.
	/// </summary>
	public DirectoryEntry DirectoryEntry
	{
		get
		{
			Bind();

			if (_directoryObject != null)
				return _directoryObject.DirectoryEntry;

			return null;
		}
	}

	/// <summary>
	/// Built once and cached. If construction throws, the error is swallowed and null is returned,
	/// and construction is tried again on the next access because the field is still null.
	/// </summary>
	public ArsObjectSecurity Security
	{
		get
		{
			if (_security == null)
			{
				try
				{
					_security = new ArsObjectSecurity(_environment, this);
				}
				// Not a security object
				catch { }
			}
			return _security;
		}
	}

	public string ParentContainerDN
	{
		get
		{
			return new DistinguishedName(DN).ParentDN;
		}
	}

	/// <summary>
	/// Resolved through the connection's schema, while ClassSchema below goes through Directory.
	/// Both return null when ClassName is null.
	/// </summary>
	public virtual ArsClassObject ClassObject
	{
		get
		{
			string className = ClassName;
			if (className == null)
				return null;
			return Connection.Schema.GetClassObject(ClassName);
		}
	}

	public virtual IClassSchema ClassSchema
	{
		get
		{
			if (ClassName == null)
				return null;
			return Directory.GetClassSchema(ClassName);
		}
	}

	public virtual bool IsSchemaObject
	{
		get
		{
			return false;
		}
	}

	/// <summary>
	/// On an Active Directory connection, this is the default naming context when it is a domain
	/// object. On ARS it is the managed domain whose DN matches edsvaDomainDN, ignoring case. Any
	/// other connection type, or no match, gives null.
	/// </summary>
	public ArsDomainDNSObject Domain
	{
		get
		{
			if (Connection.Type == ArsConnectionType.ActiveDirectory)
				return Connection.DefaultNamingContext as ArsDomainDNSObject;

			if (Connection.Type == ArsConnectionType.ARS)
			{
				var domainDN = (string)GetAttributeValue("edsvaDomainDN");
				var connection = (ArsServerConnection)Connection;
				foreach (ArsDomainDNSObject domain in connection.ManagedDomains)
				{
					if (string.Equals(domainDN, domain.DN, StringComparison.InvariantCultureIgnoreCase))
						return domain;
				}
			}
			return null;
		}
	}

	public static string[] DefaultOutputAttributes
	{
		get
		{
			return SnapinSettings.DefaultOutputPropertiesForAdObject;
		}
	}

	/// <summary>
	/// Returns at once if already bound or if there is no search result to rebind from. Otherwise
	/// it looks the object up by the DN taken from the result's path. If the lookup finds nothing,
	/// the object stays unbound and the search result is kept.
	/// </summary>
	internal void Bind()
	{
		if (_directoryObject != null)
			return;

		// This object is still unbound
		if (_searchResult == null)
			return;

		// Get the DN
		string dn = AdsPath.GetDN(_searchResult.Path);

		// Get the parameter
		IdentityParameter idParam = IdentityParameter.FromDN(dn);

		// Rebind
		// Get the directory object
		LegacyDirectoryObject directoryObject = _connection.LookupObject(idParam);
		if (directoryObject == null)
			return;

		// Bind
		_directoryObject = directoryObject.RawObject;

		// Indicate we have the directory entry now
		_searchResult = null;
	}

	/// <summary>
	/// Each cached attribute is written to the bound entry; the creation flag is passed through
	/// unchanged to AdsiUtility.UpdateAttribute.
	/// </summary>
	internal void UpdateAttributes(ArsPropertyCollection propertyCache, bool creation)
	{
		foreach (ArsDirectoryAttribute attribute in propertyCache)
		{
			AdsiUtility.UpdateAttribute(DirectoryEntry, attribute.Name, attribute.Value, creation);
		}
	}
	/// <summary>
	/// Restores a deleted object by modifying it in place. The target container is its last known
	/// parent when present, otherwise the given default. Only the RDN of the current DN is kept and
	/// joined to that container to form the new DN, which is returned on success.
	/// </summary>
	internal string RestoreFromTombstone(string defaultContainerDN)
	{
		string newDN;
		string containerDN = defaultContainerDN;

		if (LastKnownParent != null)
			containerDN = LastKnownParent;

		var rdn = DistinguishedName.GetRdn(DN);
		// Truncate GUID at the end of the rdn string
		int index = rdn.IndexOf("\\0A");
		rdn = rdn.Remove(index);

		newDN = rdn + "," + containerDN;

		LdapDirectoryIdentifier id;

		// Active Directory connections target the service name. All other types are treated as
		// ADAM connections and use their server name and port.
		if (Connection.Type == ArsConnectionType.ActiveDirectory)
			id = new LdapDirectoryIdentifier(Connection.Parameters.ServiceName);
		else
		{
			var adamConnection = Connection as ArsADAMConnection;
			id = new LdapDirectoryIdentifier(adamConnection.ServerName, adamConnection.Port);
		}

		// AuthType.Kerberos is more secure, but fails on Win2k
		using (LdapConnection connection = new LdapConnection(id, Connection.Parameters.NetworkCredential, AuthType.Negotiate))
		{
			connection.Bind();
			connection.SessionOptions.ProtocolVersion = 3;

			DirectoryAttributeModification deleteDirAttr = new DirectoryAttributeModification();
			deleteDirAttr.Name = "isDeleted";
			deleteDirAttr.Operation = DirectoryAttributeOperation.Delete;

			DirectoryAttributeModification replaceDirAttr = new DirectoryAttributeModification();
			replaceDirAttr.Name = "distinguishedName";
			replaceDirAttr.Operation = DirectoryAttributeOperation.Replace;
			replaceDirAttr.Add(newDN);

			// One request both removes isDeleted and sets the new distinguishedName, so the object
			// is restored and moved in a single modify.
			ModifyRequest request = new ModifyRequest(DN, new DirectoryAttributeModification[] { deleteDirAttr, replaceDirAttr });

			// Without this control the server would not let the deleted object's DN be addressed.
			request.Controls.Add(new ShowDeletedControl());

			ModifyResponse response = (ModifyResponse)connection.SendRequest(request);
			// Any non-success result becomes an exception carrying the server's message, and no
			// new DN is returned.
			if (response.ResultCode != ResultCode.Success)
				throw new Exception(response.ErrorMessage);
		}

		return newDN;
	}

	/// <summary>
	/// A changed security descriptor is written into the entry before SetInfo, so one SetInfo call
	/// commits it together with the attribute changes. Reading Security here may create the
	/// security object.
	/// </summary>
	public void CommitChanges()
	{
		if (Security != null && Security.IsChanged)
			DirectoryEntry.ObjectSecurity.SetSecurityDescriptorBinaryForm(Security.GetSecurityDescriptorBinaryForm());
		RawObject.SetInfo();
	}

	public void Dispose()
	{
	}

	/// <summary>
	/// Builds the object PowerShell outputs. For export it starts from an empty PSObject, otherwise
	/// it wraps this object. The attribute names come from the search result while unbound,
	/// otherwise from the preferences for this class. A name already matched by an existing
	/// property is skipped; for a wrapped object that includes this class's own properties.
	/// </summary>
	public PSObject GetPSObject(ArsGetPreferences pref)
	{
		Connection.HostServices.DebugTrace("object : GetPSObject [begin]");
		Connection.HostServices.DebugTrace("object: GetPSObject.LoadProperties");
		LoadProperties(pref);

		// PSObject without a PSObject base used to avoid role extension intercepting the object on output.
		var obj = pref.Output.ForExport ? new PSObject() : new PSObject(this);
		Connection.HostServices.DebugTrace("object: GetPSObject.Add note properties");

		var attributeNames = (_searchResult != null) ? _searchResult.PropertyNames : pref.GetPropertiesToLoad(ClassSchema);

		foreach (string prop in attributeNames)
		{
			// Do not add this property if it matches with an existing property
			if (obj.Properties.Match(prop).Count == 0)
			{
				// Set the specified property
				object rawVal = GetAttributeValue(prop);

				if (!pref.Output.ForExport)
				{
					// Friendly conversion uses the attribute's schema syntax. Any failure other
					// than ServerNotOperationalException leaves the raw value in place.
					if (pref.Output.ConvertToFriendlyRepresentation)
					{
						try
						{
							IAttributeSchema attrSchema = Directory.GetAttributeSchema(prop);
							if (attrSchema != null && attrSchema.Syntax != null)
							{
								var attrSyntax = ArsAttributeSyntax.Create(attrSchema.Syntax);
								rawVal = attrSyntax.ToUserFriendlyForm(prop, rawVal);
							}
						}
						catch (ServerNotOperationalException)
						{
							// Allow this specific exception to propagate through
							throw;
						}
						// Unknown attribute
						catch { }
					}
				}
				else
				{
					// For export the value is serialized by its syntax. An attribute with no
					// schema or syntax gets null, while a failed lookup or serialization keeps the
					// raw value.
					try
					{
						IAttributeSchema attrSchema = Directory.GetAttributeSchema(prop);
						if (attrSchema != null && attrSchema.Syntax != null)
						{
							var attrSyntax = ArsAttributeSyntax.Create(attrSchema.Syntax);
							rawVal = attrSyntax.Serialize(rawVal);
						}
						else
						{
							rawVal = null;
						}
					}
					catch (ServerNotOperationalException)
					{
						// Allow this specific exception to propagate through
						throw;
					}
					// Unknown attribute
					catch { }
				}

				obj.Properties.Add(new PSNoteProperty(prop, rawVal));
			}
		}
		Connection.HostServices.DebugTrace("object: GetPSObject [end]");
		return obj;
	}

	public override string ToString()
	{
		return DN;
	}

	/// <summary>
	/// Compares ignoring case, so "User" and "user" give the same list. A null or unlisted class
	/// falls back to the base defaults.
	/// </summary>
	public static string[] GetDefaultOutputAttributes(string objectClass)
	{
		if (objectClass == null)
			return DefaultOutputAttributes;

		if (String.Equals(objectClass, "user", StringComparison.InvariantCultureIgnoreCase))
			return LegacyUserObject.DefaultOutputAttributes;
		if (String.Equals(objectClass, "computer", StringComparison.InvariantCultureIgnoreCase))
			return LegacyComputerObject.DefaultOutputAttributes;
		if (String.Equals(objectClass, "group", StringComparison.InvariantCultureIgnoreCase))
			return LegacyGroupObject.DefaultOutputAttributes;
		if (String.Equals(objectClass, "msDS-PasswordSettings", StringComparison.InvariantCultureIgnoreCase))
			return LegacyGroupObject.DefaultOutputAttributes;

		return DefaultOutputAttributes;
	}
	/// <summary>
	/// Enumerates attribute names and reads values through the owning object's attribute lookup.
	/// </summary>
	public class ArsObjectProperties : IEnumerable<string>
	{
		private readonly LegacyDirectoryObject _obj;
		public ArsObjectProperties(LegacyDirectoryObject obj)
		{
			this._obj = obj;
		}

		public object this[string attributeName]
		{
			get
			{
				return _obj.GetAttributeValue(attributeName);
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public IEnumerator<string> GetEnumerator()
		{
			// While unbound, the names come from the search result. Once bound, they are the
			// entry's cached property names. If neither is available, nothing is yielded.
			if (_obj._searchResult != null)
			{
				foreach (string prop in _obj._searchResult.PropertyNames)
				{
					yield return prop;
				}
			}
			else
			{
				if (_obj.DirectoryEntry != null)
				{
					foreach (string prop in _obj.DirectoryEntry.Properties.PropertyNames)
					{
						yield return prop;
					}
				}
			}
		}
	}
}

public class ArsAccessTemplateObject : LegacyDirectoryObject
{
	public ArsAccessTemplateObject(IEnvironment environment, ArsConnection connection, IDirectoryObject directoryObject, ISearchResult searchResult) :
		base(environment, connection, directoryObject, searchResult) { }
}

/// <summary>
/// The three cached fields are filled on first read of AccessTemplate, DirectoryObject and Trustee;
/// the setters write attributes but leave these caches as they were.
/// </summary>
public class ArsATLinkObject : LegacyDirectoryObject
{
	private ArsAccessTemplateObject _accessTemplate;
	private LegacyDirectoryObject _directoryObject;
	private ArsSecurityPrincipalObject _trustee;

	public ArsATLinkObject(IEnvironment environment, ArsConnection connection, IDirectoryObject directoryObject, ISearchResult searchResult) :
		base(environment, connection, directoryObject, searchResult)
	{
	}

	public bool Predefined
	{
		get { return (bool)GetAttributeValue("edsaIsPredefined"); }
	}

	public bool Disabled
	{
		get { return (bool)GetAttributeValue("edsaLinkDisabled"); }
		set
		{
			SetAttributeValue("edsaLinkDisabled", value);
		}
	}

	public bool SynchronizedToAD
	{
		get
		{
			// Any nonzero stored value reads as true; the setter stores 1 or 0.
			int attrVal = (int)GetAttributeValue("edsaIsSynchronizedWithAD");
			if (attrVal != 0)
				return true;
			return false;
		}
		set
		{
			int attrVal = 0;
			if (value)
				attrVal = 1;

			SetAttributeValue("edsaIsSynchronizedWithAD", attrVal);
		}
	}

	public ATLinkFlags AppliedTo
	{
		get
		{
			// The flags are stored as a plain integer attribute and cast to and from ATLinkFlags.
			return (ATLinkFlags)GetAttributeValue("edsaLinkFlags");
		}
		set
		{
			SetAttributeValue("edsaLinkFlags", (int)value);
		}
	}

	/// <summary>
	/// Reads the template by the DN in edsvaAccessTemplateDN but writes it by GUID to
	/// edsaAccessTemplateGUID. Setting null is ignored.
	/// </summary>
	public ArsAccessTemplateObject AccessTemplate
	{
		get
		{
			if (_accessTemplate == null)
			{
				var atDN = (string)GetAttributeValue("edsvaAccessTemplateDN");
				IdentityParameter idParam = IdentityParameter.FromDN(atDN);
				// The cast gives null if the lookup returns an object of another type, and a null
				// result is looked up again on the next read.
				_accessTemplate = Connection.LookupObject(idParam) as ArsAccessTemplateObject;
			}

			return _accessTemplate;
		}
		set
		{
			if (value == null)
				return;

			SetAttributeValue("edsaAccessTemplateGUID", value.Guid.ToByteArray());
		}
	}

	/// <summary>
	/// Like AccessTemplate, it reads by DN from edsvaSecObjectDN and writes by GUID to
	/// edsaSecObjectGUID; a null value is ignored.
	/// </summary>
	public LegacyDirectoryObject DirectoryObject
	{
		get
		{
			if (_directoryObject == null)
			{
				var secObjDN = (string)GetAttributeValue("edsvaSecObjectDN");
				IdentityParameter idParam = IdentityParameter.FromDN(secObjDN);
				_directoryObject = Connection.LookupObject(idParam);
			}

			return _directoryObject;
		}
		set
		{
			if (value == null)
				return;

			SetAttributeValue("edsaSecObjectGUID", value.Guid.ToByteArray());
		}
	}

	public ArsSecurityPrincipalObject Trustee
	{
		get
		{
			if (_trustee == null)
			{
				var rawSid = (byte[])GetAttributeValue("edsaTrusteeSID");
				// The stored value is the binary form of a SID, parsed from offset 0 and then
				// resolved through the connection by SID.
				var sid = new System.Security.Principal.SecurityIdentifier(rawSid, 0);
				var idParam = IdentityParameter.FromSid(sid);
				_trustee = Connection.LookupObject(idParam) as ArsSecurityPrincipalObject;
			}

			return _trustee;
		}
		set
		{
			if (value == null)
				return;

			// The array is sized to the SID's binary length so GetBinaryForm fills it exactly.
			var sidBarray = new byte[value.Sid.BinaryLength];
			value.Sid.GetBinaryForm(sidBarray, 0);
			SetAttributeValue("edsaTrusteeSID", sidBarray);
		}
	}
}

public class ArsActiveDirectoryObject : LegacyDirectoryObject
{
	public ArsActiveDirectoryObject(IEnvironment environment, ArsConnection connection, IDirectoryObject directoryObject, ISearchResult searchResult) :
		base(environment, connection, directoryObject, searchResult) { }
}

public class ArsSchemaObject : LegacyDirectoryObject
{
	private Guid? _schemaIDGUID = null;

	internal ArsSchemaObject(IEnvironment environment, ArsConnection connection, IDirectoryObject directoryObject, ISearchResult searchResult) :
		base(environment, connection, directoryObject, searchResult) { }

	/// <summary>
	/// Overrides the base false so schema-derived objects report themselves as schema objects.
	/// </summary>
	public override bool IsSchemaObject
	{
		get
		{
			return true;
		}
	}

	/// <summary>
	/// Prefers schemaIDGUID and falls back to objectGUID when it is absent. The value is computed
	/// once and cached for the life of the object.
	/// </summary>
	public override Guid Guid
	{
		get
		{
			if (!_schemaIDGUID.HasValue)
			{
				var value = GetAttributeValue("schemaIDGUID") as byte[] ?? GetAttributeValue("objectGUID") as byte[];
				_schemaIDGUID = new Guid(value);
			}
			return _schemaIDGUID.Value;
		}
	}
}

public class ArsClassObject : ArsSchemaObject
{
	private LegacyDirectoryObject _classEntry;
	private ArsClassObject _defaultCategory;

	internal ArsClassObject(IEnvironment environment, ArsConnection connection, IDirectoryObject directoryObject, ISearchResult searchResult) :
		base(environment, connection, directoryObject, searchResult) { }

	/// <summary>
	/// Looked up once by a pseudo-DN built from the class's lDAPDisplayName, for example
	/// "schema/user" for user, then cached.
	/// </summary>
	protected LegacyDirectoryObject ClassEntry
	{
		get
		{
			if (null == _classEntry)
			{
				var idParam = IdentityParameter.FromPseudoDN("schema/" + LdapDisplayName);
				_classEntry = Connection.LookupObject(idParam);
			}
			return _classEntry;
		}
	}

	public string DefaultSecurityDescriptorSddl
	{
		get { return (string)GetAttributeValue("defaultSecurityDescriptor"); }
	}

	/// <summary>
	/// Resolved from the defaultObjectCategory DN and cached. When the attribute is absent the
	/// result is null, and it is read again on the next access.
	/// </summary>
	public ArsClassObject DefaultObjectCategory
	{
		get
		{
			if (null == _defaultCategory)
			{
				var dn = (string)GetAttributeValue("defaultObjectCategory");
				if (dn != null)
				{
					var idParam = IdentityParameter.FromDN(dn);
					_defaultCategory = (ArsClassObject)Connection.LookupObject(idParam);
				}
			}
			return _defaultCategory;
		}
	}

	/// <summary>
	/// Schema objects take their name from cn rather than from the first RDN of the DN as the base
	/// class does.
	/// </summary>
	public override string Name
	{
		get { return (string)GetAttributeValue("cn"); }
	}
}
}
