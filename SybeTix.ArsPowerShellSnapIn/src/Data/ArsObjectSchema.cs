/*
 * Wraps a directory entry, which is either a search result row or a bound directory object, and
 * exposes its attributes as typed properties. The static Create overloads find the object's class
 * name, and _InternalCreate maps it to a subclass, falling back to the base wrapper. Every
 * attribute read goes through GetAttributeValue. It prefers values already in the search result
 * and otherwise reads the bound DirectoryEntry. Bind looks up a search-result object by its DN the
 * first time the raw object or entry is needed, and then drops the search result. GetPSObject
 * turns the wrapper into PowerShell output, and CommitChanges saves pending changes together with
 * the security descriptor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Management.Automation;
using System.Runtime.InteropServices;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Schema;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;
using SybeTix.ArsPowerShellSnapIn.UI;
using SybeTix.ArsPowerShellSnapIn.Utility;

namespace SybeTix.ArsPowerShellSnapIn.Data
{
    /// <summary>
    /// Schema object whose Guid is the schemaIDGUID attribute, falling back to objectGUID, and is
    /// cached after the first successful read.
    /// </summary>
    public class ArsSchemaObject : LegacyDirectoryObject
    {
        /// <summary>
        /// Stays null until the Guid getter succeeds once.
        /// </summary>
        private Nullable<Guid> _schemaIDGUID = null;
        internal ArsSchemaObject(IEnvironment environment, ArsConnection connection, IDirectoryObject directoryObject, ISearchResult searchResult)
            : base(environment, connection, directoryObject, searchResult)
        {
        }

        public override bool IsSchemaObject
        {
            get
            {
                return true;
            }
        }

        public override Guid Guid
        {
            get
            {
                if (_schemaIDGUID.HasValue == false) {
                    // If neither attribute comes back as a byte array, the Guid constructor throws
                    // and nothing is cached, so the next read tries again.
                    byte[] guidBytes = this.GetAttributeValue("schemaIDGUID") as byte[] ??
                        this.GetAttributeValue("objectGUID") as byte[];
                    _schemaIDGUID = new Guid(guidBytes);
                }
                return _schemaIDGUID.Value;
            }
        }
    }

    /// <summary>
    /// Control access right whose Guid comes from the string rightsGuid attribute; for property
    /// sets it can tell whether a schema property is a member.
    /// </summary>
    public class ArsExtendedRightObject : LegacyDirectoryObject
    {
        /// <summary>
        /// Built lazily on first use: a map from LDAP display name to member property, ignoring
        /// case.
        /// </summary>
        private Dictionary<string, ArsPropertyObject> _memberProperties;
        private Nullable<Guid> _rightsGuid = null;

        internal ArsExtendedRightObject(IEnvironment environment, ArsConnection connection, IDirectoryObject directoryObject, ISearchResult searchResult)
            : base(environment, connection, directoryObject, searchResult)
        {
        }

        private Dictionary<string, ArsPropertyObject> MemberProperties
        {
            get
            {
                if (_memberProperties == null) {
                    _memberProperties = new Dictionary<string, ArsPropertyObject>(StringComparer.InvariantCultureIgnoreCase);
                    // The rightsGuid-based Guid is the key for the schema query. A null result
                    // leaves the map empty, so Contains returns false for every property. Add
                    // throws on a duplicate name (case ignored), and because the field is already
                    // assigned, later reads see only the entries added before that.
                    ArsPropertyObject[] properties = Connection.Schema.GetPropertySetMembers(Guid);
                    if (properties != null) {
                        foreach (ArsPropertyObject p in properties)
                            _memberProperties.Add(p.LdapDisplayName, p);
                    }
                }
                return _memberProperties;
            }
        }

        public override Guid Guid
        {
            get
            {
                if (_rightsGuid.HasValue == false) {
                    // rightsGuid is stored as text and parsed here. A missing value makes the Guid
                    // constructor throw, and the field stays unset.
                    string id = (string)GetAttributeValue("rightsGuid");
                    _rightsGuid = new Guid(id);
                }
                return _rightsGuid.Value;
            }
        }

        public ArsExtendedRightType RightType
        {
            get
            {
                // The stored integer is unboxed straight to the enum, so an absent validAccesses
                // attribute makes this throw instead of returning a default.
                return (ArsExtendedRightType)GetAttributeValue("validAccesses");
            }
        }

        public bool Contains(ArsPropertyObject property)
        {
            // The first call triggers the schema query through MemberProperties; the lookup
            // ignores case.
            return MemberProperties.ContainsKey(property.LdapDisplayName);
        }
    }

    public class LegacyDirectoryObject : AdsiConnection, IGenericDirectoryObject
    {
        /// <summary>
        /// Set when the object comes from a search; Bind clears it once a directory object is
        /// found, so reads then go to the entry.
        /// </summary>
        ISearchResult _searchResult;
        ArsConnection _connection;
        ArsObjectSecurity _security;
        IDirectory _directory;
        /// <summary>
        /// Null for search-result objects until Bind succeeds.
        /// </summary>
        IDirectoryObject _directoryObject;
        IEnvironment _environment;

        /// <summary>
        /// Read-only view of the owner's attributes; it holds only the owner reference, so every
        /// read is live.
        /// </summary>
        public class ArsObjectProperties : IEnumerable<string>
        {
            readonly LegacyDirectoryObject _obj;

            public ArsObjectProperties(LegacyDirectoryObject obj)
            {
                _obj = obj;
            }

            public object this[string attributeName]
            {
                get
                {
                    return _obj.GetAttributeValue(attributeName);
                }
            }

            #region IEnumerable<string> Members

            /// <summary>
            /// Bind never runs here. With a search result it yields the result's property names.
            /// Otherwise it yields only the names the bound entry currently holds in its cache, and
            /// nothing when there is no entry.
            /// </summary>
            public IEnumerator<string> GetEnumerator()
            {
                if (_obj._searchResult != null)
                {
                    foreach (string name in _obj._searchResult.PropertyNames)
                    {
                        yield return name;
                    }
                }
                else
                {
                    if (_obj.DirectoryEntry != null)
                    {
                        foreach (string o in _obj.DirectoryEntry.Properties.PropertyNames)
                        {
                            yield return o;
                        }
                    }
                }
            }

            #endregion

            #region IEnumerable Members

            IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }

            #endregion
        }

        /// <summary>
        /// A null class name, or one not listed, gives the base wrapper. The switch is
        /// case-sensitive, so "User" falls through to the base type while "user" gives
        /// LegacyUserObject.
        /// </summary>
        static LegacyDirectoryObject _InternalCreate(IEnvironment environment, ArsConnection connection, string className, IDirectoryObject directoryObject, ISearchResult searchResult)
        {
            if (className == null)
            {
                return new LegacyDirectoryObject(environment, connection, directoryObject, searchResult);
            }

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
                case "controlAccessRight":
                    return new ArsExtendedRightObject(environment, connection, directoryObject, searchResult);
                case "edsDomainsCollection":
                    return new ArsActiveDirectoryObject(environment, connection, directoryObject, searchResult);
            }

            return new LegacyDirectoryObject(environment, connection, directoryObject, searchResult);
        }

        /// <summary>
        /// Leaves connection, environment and directory unset, so members that read them see null
        /// on such an instance.
        /// </summary>
        internal LegacyDirectoryObject(IDirectoryObject directoryObject)
        {
            _directoryObject = directoryObject;
        }

        /// <summary>
        /// environment must not be null, because its Directory is read here.
        /// </summary>
        internal LegacyDirectoryObject(IEnvironment environment, ArsConnection connection, IDirectoryObject directoryObject, ISearchResult searchResult)
        {
            _connection = connection;
            _directoryObject = directoryObject;
            _searchResult = searchResult;
            _directory = environment.Directory;
            _environment = environment;
        }

        /// <summary>
        /// The directory object is left null, so binding is deferred until RawObject or
        /// DirectoryEntry is used.
        /// </summary>
        public static LegacyDirectoryObject Create(IEnvironment environment, ArsConnection connection, ISearchResult searchResult)
        {
            string className = null;
            // Without objectClass in the result, className stays null and the base wrapper is
            // built.
            if (searchResult.Contains("objectClass")) {
                object[] classArray = QConvert.ToArray(searchResult.GetAttributeValue("objectClass"));
                className = (string)classArray[classArray.Length - 1]; // most specific object class
            }
            return _InternalCreate(environment, connection, className, null, searchResult);
        }

        public static ArsRootDSEObject CreateRootDSE(IDirectoryObject dirObject)
        {
            // Loads the property cache before wrapping the object.
            dirObject.GetInfo();
            ArsRootDSEObject rootDSE = new ArsRootDSEObject(dirObject);
            return rootDSE;
        }

        public static LegacyDirectoryObject Create(IEnvironment environment, ArsConnection connection, IDirectoryObject directoryObject)
        {
            // The class name comes from the already bound entry, so no search result is kept.
            string className = directoryObject.DirectoryEntry.SchemaClassName;
            LegacyDirectoryObject adobj = _InternalCreate(environment, connection, className, directoryObject, null);
            return adobj;
        }

        /// <summary>
        /// The caller's class name picks the wrapper type without reading the entry.
        /// </summary>
        public static LegacyDirectoryObject Create(IEnvironment environment, ArsConnection connection, IDirectoryObject directoryObject, string className)
        {
            LegacyDirectoryObject adobj = _InternalCreate(environment, connection, className, directoryObject, null);
            return adobj;
        }

        /// <summary>
        /// Replaces the connection that Bind uses for lookups and that schema and domain members
        /// use.
        /// </summary>
        internal void SetConnection(ArsConnection connection)
        {
            _connection = connection;
        }

        /// <summary>
        /// Order of sources: the search result when it has the attribute; otherwise the entry,
        /// refreshing the cache for just this attribute if it is missing. Reading DirectoryEntry
        /// calls Bind, so asking a search-result object for an attribute its result lacks looks the
        /// object up and discards the search result. COM errors become null.
        /// </summary>
        protected object GetAttributeValue(string attributeName)
        {
            try
            {
                if (_searchResult != null && _searchResult.Contains(attributeName)) {
                    return _searchResult.GetAttributeValue(attributeName);
                }
                else if (DirectoryEntry != null) {
                    if (!DirectoryEntry.Properties.Contains(attributeName)) {
                        DirectoryEntry.RefreshCache(new string[] { attributeName });
                    }
                    return DirectoryEntry.InvokeGet(attributeName);
                }
                else {
                    return null;
                }
            }
            catch (COMException)
            {
                return null;
            }
        }

        /// <summary>
        /// Writes go through RawObject, so they bind first and need a bound directory object.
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
        /// Runs only for bound objects; a search-result object is not loaded and keeps answering
        /// from its result.
        /// </summary>
        protected void LoadProperties(ArsGetPreferences pref)
        {
            // loading them all isn't a good idea
            if (_directoryObject != null) {
                RefreshCache(pref.GetPropertiesToLoad(ClassSchema));
            }
        }

        internal bool IsDeleted
        {
            get
            {
                // An absent isDeleted reads as false; a present value is unboxed as bool.
                object deleted = GetAttributeValue("isDeleted");
                if (deleted == null)
                    return false;
                return (bool)deleted;
            }
        }

        protected IEnvironment Environment
        {
            get
            {
                return _environment;
            }
        }

        public IDirectory Directory
        {
            get
            {
                return _directory;
            }
        }

        public IDirectoryObject RawObject
        {
            // Each access tries to bind; it can still return null if the lookup found nothing.
            get { Bind(); return _directoryObject; }
        }

        public IObjectCache Cache
        {
            get { throw new NotImplementedException(); }
        }

        public virtual string DN
        {
            get
            {
                // The DN is taken from Path, so it needs no bind when a search result exists.
                return AdsPath.GetDN(Path);
            }
        }

        public virtual string Path
        {
            get {
                // The search result's path is used first. If it is absent, Bind inside RawObject
                // does nothing, so reading Path never triggers a lookup.
                if (_searchResult != null) {
                    return _searchResult.Path;
                }
                if (RawObject == null) {
                    return null;
                }
                return RawObject.Path;
            }
        }

        public virtual string ClassName
        {
            get
            {
                try
                {
                    // A multi-valued objectClass gives its last element; a single value is
                    // returned as a string.
                    object classNames = GetAttributeValue("objectClass");
                    object[] classArray = classNames as object[];
                    if (classArray != null)
                    {
                        // most specific type
                        return (string)classArray[classArray.Length - 1];
                    }
                    return (string)classNames;
                }
                catch (COMException)
                {
                    return null;
                }
            }
        }

        public string Type
        {
            get
            {
                return ClassName;
            }
        }

        public virtual string Name
        {
            get
            {
                // The leaf name is parsed from the DN.
                return new DistinguishedName(DN).Name;
            }
       }

        public string CanonicalName
        {
            get
            {
                return (string)GetAttributeValue("canonicalName");
            }
        }

        public DateTime CreationDate
        {
            // Converted from the stored value to local time.
            get { return ((DateTime)GetAttributeValue("whenCreated")).ToLocalTime(); }
        }

        public string Description
        {
            get
            {
                return (string)GetAttributeValue("description");
            }
        }

        public string DisplayName
        {
            get
            {
                return (string)GetAttributeValue("displayName");
            }
        }

        public string LdapDisplayName
        {
            get
            {
                return (string)GetAttributeValue("lDAPDisplayName");
            }
        }

        public string Notes
        {
            get
            {
                return (string)GetAttributeValue("info");
            }
        }

        public virtual Guid Guid
        {
            get
            {
                // A missing objectGUID gives Guid.Empty; the schema and extended-right subclasses
                // override this with other attributes.
                byte[] guidBytes = (byte[])GetAttributeValue("objectGUID");
                if (guidBytes == null) return Guid.Empty;
                return new Guid(guidBytes);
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
            get
            { return ((DateTime)GetAttributeValue("whenChanged")).ToLocalTime(); }
        }

        public string LastKnownParent
        {
            get { return (string)GetAttributeValue("lastKnownParent"); }
        }

        public ArsObjectProperties Properties {
            // A new view is built on every access; it reads the wrapper live.
            get { return new ArsObjectProperties(this); }
        }

        public ArsConnection Connection
        {
            get
            {
                return _connection;
            }
        }

        public System.DirectoryServices.DirectoryEntry DirectoryEntry
        {
            get 
            {
                // Binds first and returns null if there is still no directory object.
                Bind();
                if (_directoryObject != null)
                {
                    return _directoryObject.DirectoryEntry;
                }
                return null;
            }
        }

        public ArsObjectSecurity Security
        {
            get
            {
                // If construction throws, the field stays null and the next access tries again, so
                // callers must handle a null result.
                if (_security == null) {
                    try {
                        _security = new ArsObjectSecurity(_environment, this);
                    }
                    catch {}
                }
                return _security;
            }
        }

        public string ParentContainerDN
        {
            get
            {
                // The parent DN is parsed from this object's DN.
                return new DistinguishedName(DN).ParentDN;
            }
        }

        public virtual ArsClassObject ClassObject
        {
            get
            {
                string clsName = ClassName;
                // Without a class name there is nothing to look up in the schema, so the result is
                // null.
                if (clsName == null) return null;
                return Connection.Schema.GetClassObject(ClassName);
            }
        }

        public virtual IClassSchema ClassSchema
        {
            get
            {
                if (ClassName == null) return null;
                return Directory.GetClassSchema(ClassName);
            }
        }

        public virtual bool IsSchemaObject
        {
            get { return false; }
        }

        public ArsDomainDNSObject Domain
        {
            get
            {
                // Connections that are neither WinNT nor ARS, or an ARS object whose edsvaDomainDN
                // matches no managed domain, give null.
                if (Connection.Type == ArsConnectionType.WinNT)
                {
                    // in winnt: the connection is mapped to the Domain object itself
                    return Connection.DefaultNamingContext as ArsDomainDNSObject;
                }
                else if (Connection.Type == ArsConnectionType.ARS)
                {
                    string domainDN = (string)GetAttributeValue("edsvaDomainDN");
                    // Assumes that an ARS connection is an ArsServerConnection; the DN match below
                    // ignores case.
                    ArsServerConnection connection = (ArsServerConnection)Connection;
                    foreach (ArsDomainDNSObject domObj in connection.ManagedDomains)
                    {
                        if (string.Equals(domainDN, domObj.DN, StringComparison.InvariantCultureIgnoreCase))
                        {
                            return domObj;
                        }
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Does nothing if already bound or if there is no search result. Otherwise it looks the
        /// object up by the DN from the search path and takes its raw object. A failed lookup
        /// leaves both fields unchanged, so the next call retries.
        /// </summary>
        internal void Bind()
        {
            if (_directoryObject != null) {
                return;
            }

            if (_searchResult == null) {
                return;
            }

            String dn = AdsPath.GetDN(_searchResult.Path);
            IdentityParameter param = IdentityParameter.FromDN(dn);
            LegacyDirectoryObject obj = _connection.LookupObject(param);
            if (obj == null) {
                return;
            }
            _directoryObject = obj.RawObject;
            _searchResult = null;
        }

        public void CommitChanges()
        {
            // The descriptor is written only when the security settings changed. The masks are
            // set before SetInfo, whenever the object has a security wrapper, so the save carries
            // the right parts of the descriptor.
            if (Security != null && Security.IsChanged) {
                DirectoryEntry.ObjectSecurity.SetSecurityDescriptorBinaryForm(Security.GetSecurityDescriptorBinaryForm());
            }
            if (Security != null)
                DirectoryEntry.Options.SecurityMasks = Security.SecurityMasks;
            // Writes the pending attribute changes through RawObject, which binds first.
            RawObject.SetInfo();
        }

        /// <summary>
        /// Holds nothing to release.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// Export output is a bare PSObject holding only note properties; otherwise the wrapper
        /// itself is wrapped, so its .NET properties show too. Attribute names come from the search
        /// result when there is one, otherwise from the preference list for the class schema.
        /// Conversion errors other than a lost server are swallowed, and the raw value is kept.
        /// </summary>
        public PSObject GetPSObject(ArsGetPreferences pref)
        {
            Connection.HostServices.DebugTrace("object : GetPSObject [begin]");

            Connection.HostServices.DebugTrace("object: GetPSObject.LoadProperties");
            LoadProperties(pref);

            PSObject obj = pref.Output.ForExport ? new PSObject() : new PSObject(this);

            Connection.HostServices.DebugTrace("object: GetPSObject.Add note properties");
            ICollection properties =
                (_searchResult != null) ?
                _searchResult.PropertyNames :
                pref.GetPropertiesToLoad(ClassSchema);

            foreach (string name in properties)
            {
                // Skips names already on the object. With the wrapper wrapped, an attribute such
                // as "description" is not added as a note, because it matches the Description
                // property.
                if (obj.Properties.Match(name).Count == 0)
                {
                    object value = GetAttributeValue(name);
                    if (pref.Output.ForExport == false) {
                        if (pref.Output.ConvertToFriendlyRepresentation)
                        {
                            try
                            {
                                IAttributeSchema attrSchema = Directory.GetAttributeSchema(name);
                                if (attrSchema != null && attrSchema.Syntax != null) {
                                    ISyntax syntax = ArsAttributeSyntax.Create(attrSchema.Syntax);
                                    value = syntax.ToUserFriendlyForm(name, value);
                                }
                            }
                            catch (ServerNotOperationalException) {
                                // A lost server is rethrown so the command fails instead of
                                // printing raw values.
                                throw;
                            }
                            catch
                            {
                            }
                        }
                    }
                    else {
                        try {
                            IAttributeSchema attrSchema = Directory.GetAttributeSchema(name);
                            if (attrSchema != null && attrSchema.Syntax != null) {
                                ISyntax syntax = ArsAttributeSyntax.Create(attrSchema.Syntax);
                                value = syntax.Serialize(value);
                            } else {
                                // Attributes without a schema or syntax are exported as null.
                                value = null;
                            }
                        }
                        catch (ServerNotOperationalException) {
                            throw;
                        }
                        catch {
                        }
                    }

                    obj.Properties.Add(new PSNoteProperty(name, value));
                }
            }

            Connection.HostServices.DebugTrace("object: GetPSObject [end]");
            return obj;
        }

        public override string ToString()
        {
            // An object's string form is its DN.
            return DN;
        }

        public static string[] DefaultOutputAttributes
        {
            get
            {
                return SnapinSettings.DefaultOutputPropertiesForAdObject;
            }
        }

        /// <summary>
        /// The class name is compared ignoring case; null or any other class gets the generic
        /// default list.
        /// </summary>
        public static string[] GetDefaultOutputAttributes(string objectClass)
        {
            if (objectClass == null)
            {
                return DefaultOutputAttributes;
            }

            if (string.Equals(objectClass, "user", StringComparison.InvariantCultureIgnoreCase))
            {
                return LegacyUserObject.DefaultOutputAttributes;
            }

            if (string.Equals(objectClass, "computer", StringComparison.InvariantCultureIgnoreCase))
            {
                return LegacyComputerObject.DefaultOutputAttributes;
            }

            if (string.Equals(objectClass, "group", StringComparison.InvariantCultureIgnoreCase))
            {
                return LegacyGroupObject.DefaultOutputAttributes;
            }

            if (string.Equals(objectClass, "msDS-PasswordSettings", StringComparison.InvariantCultureIgnoreCase))
            {
                return LegacyGroupObject.DefaultOutputAttributes;
            }

            return DefaultOutputAttributes;
        }
    }
}
