// Stand-in for the ADSI objects of the LDAP, GC and EDMS providers (IADs, IADsContainer, IADsGroup, IADsUser, the schema's IADsClass/IADsProperty, the service's IEDM): each works on one object of the directory stand-in through a property cache.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Interop.ActiveDs;
using Interop.ArsAdsi;

namespace SybeTix.Stubs.Directory
{
    /// <summary>Where a path points: the provider ("LDAP", "GC", "EDMS"), the server as written, and the DN (or "RootDSE", "schema/name").</summary>
    public class AdsPathInfo
    {
        public string Provider;
        public string Server;
        public string DN;
        public bool ShowDeleted;
        public string Options = "";

        public bool ViaService => Provider.Equals("EDMS", StringComparison.OrdinalIgnoreCase);

        public static AdsPathInfo Parse(string path)
        {
            int colon = path.IndexOf(':');
            if (colon <= 0) throw new COMException("The path is invalid: " + path, unchecked((int)0x80005000));
            var info = new AdsPathInfo { Provider = path.Substring(0, colon).ToUpperInvariant() };
            string rest = path.Substring(colon + 1);
            if (!(info.Provider is "LDAP" or "GC" or "EDMS")) throw new COMException("Unknown provider: " + path, unchecked((int)0x80005000));
            if (rest.StartsWith("//")) rest = rest.Substring(2);
            int options = rest.IndexOf("//", StringComparison.Ordinal);
            if (options >= 0)
            {
                info.Options = rest.Substring(options);
                info.ShowDeleted = info.Options.IndexOf("ShowRecycledObjects=1", StringComparison.OrdinalIgnoreCase) >= 0;
                rest = rest.Substring(0, options);
            }
            int slash = FirstUnescapedSlash(rest);
            string head = slash < 0 ? rest : rest.Substring(0, slash);
            if (slash >= 0 || (!head.Contains('=') && !head.Equals("RootDSE", StringComparison.OrdinalIgnoreCase) && head.Length > 0 && !head.StartsWith("<")))
            {
                info.Server = head;
                rest = slash < 0 ? "" : rest.Substring(slash + 1);
            }
            info.DN = rest.Replace("\\/", "/");
            return info;
        }

        private static int FirstUnescapedSlash(string s)
        {
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\') { i++; continue; }
                if (s[i] == '/') return i;
            }
            return -1;
        }

        public string PathOf(string dn) => Provider + "://" + (string.IsNullOrEmpty(Server) ? "" : Server + "/") + dn.Replace("/", "\\/");
    }

    /// <summary>The namespace object of a provider ("LDAP:"), which binds paths with credentials.</summary>
    public class AdsNamespace : IADsOpenDSObject
    {
        public object OpenDSObject(string lpszDNName, string lpszUserName, string lpszPassword, int lnReserved) => DirectoryServer.Bind(lpszDNName, lpszUserName, lpszPassword, lnReserved);
    }

    /// <summary>An object of the directory seen through ADSI: a property cache loaded from the object, changes kept until SetInfo.</summary>
    public class AdsObject : IADs, IADsContainer, IEDM, IStandInObject
    {
        protected readonly DirectoryStore Store;
        protected readonly AdsPathInfo Where;
        internal Entry Entry;
        private string _newDN;
        private readonly Dictionary<string, List<object>> _cache = new Dictionary<string, List<object>>(StringComparer.OrdinalIgnoreCase);
        private bool _loaded;
        private readonly List<(int op, string name, List<object> values)> _changes = new List<(int, string, List<object>)>();
        internal readonly Dictionary<string, object> Controls = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        internal string User;

        public AdsObject(DirectoryStore store, AdsPathInfo where, Entry entry)
        {
            Store = store;
            Where = where;
            Entry = entry;
        }

        /// <summary>The object of an entry, of the kind its class asks for.</summary>
        public static AdsObject For(DirectoryStore store, AdsPathInfo where, Entry entry, string cls = null)
        {
            bool user = cls != null ? store.ClassChain(cls).Contains("user") : entry.Is("user");
            bool group = cls != null ? store.ClassChain(cls).Contains("group") : entry.Is("group");
            return user ? new AdsUser(store, where, entry) : group ? new AdsGroup(store, where, entry) : new AdsObject(store, where, entry);
        }

        public string DN => Entry?.DN ?? _newDN;

        protected AdsObject Bound(Entry entry) => For(Store, Where, entry).WithUser(User);

        private AdsObject WithUser(string user) { User = user; return this; }

        // ---- IADs ----

        public virtual string Name => DirectoryStore.SplitDN(DN)[0];
        public virtual string Class => (string)(Entry?.Get("objectClass") ?? (_cache.TryGetValue("objectClass", out var classes) ? classes : null))?.LastOrDefault();
        public virtual string ADsPath => Where.PathOf(DN);
        public string Parent => Where.PathOf(DirectoryStore.ParentDN(DN));

        /// <summary>Reloads the cache; the changes not yet written are dropped, as on Windows.</summary>
        public virtual void GetInfo()
        {
            if (Entry == null) throw new COMException("The object has not been created yet.", unchecked((int)0x80005008));
            _cache.Clear();
            _changes.Clear();
            Load();
        }

        /// <summary>Fills the cache from the object, keeping the attributes changed and not yet written (the implicit load of a first read).</summary>
        private void Load()
        {
            lock (DirectoryServer.Sync)
            {
                var changed = new HashSet<string>(_changes.Select(c => c.name), StringComparer.OrdinalIgnoreCase);
                foreach (string name in Store.Names(Entry).Where(n => !changed.Contains(n))) _cache[name] = Store.Values(Entry, name).ToList();
            }
            _loaded = true;
        }

        public void GetInfoEx(object vProperties, int lnReserved)
        {
            if (Entry == null) return;
            lock (DirectoryServer.Sync)
                foreach (string name in Names(vProperties))
                {
                    var values = Store.Values(Entry, name);
                    if (values != null) _cache[name] = values.ToList();
                    else _cache.Remove(name);
                }
        }

        private static IEnumerable<string> Names(object value) => value is string s ? new[] { s } : ((IEnumerable)value).Cast<object>().Select(o => o.ToString());

        protected List<object> Cached(string name)
        {
            if (!_loaded && Entry != null && !_cache.ContainsKey(name)) Load();
            // A name missing from the cache, or cached with no values, is read straight from the
            // directory object in this stub. ADSI, by contrast, has Get consult only the property
            // cache and fail for attributes it did not load.
            if (_cache.TryGetValue(name, out var values) && values.Count > 0) return values;
            lock (DirectoryServer.Sync)
                return Entry != null ? Store.Values(Session(Entry), name) : null;
        }

        public virtual object Get(string bstrName)
        {
            var values = Missing(bstrName, Cached(bstrName));
            return values.Count == 1 ? Store.Typed(bstrName, values[0], false) : values.Select(v => Store.Typed(bstrName, v, false)).ToArray();
        }

        public object GetEx(string bstrName) => Missing(bstrName, Cached(bstrName)).Select(v => Store.Typed(bstrName, v, false)).ToArray();

        private List<object> Missing(string name, List<object> values)
        {
            if (values != null) return values;
            if (!Store.IsKnown(name)) throw new COMException("Unknown name: " + name, unchecked((int)0x80020006));
            throw new COMException("The directory property cannot be found in the cache. (" + name + ")", unchecked((int)0x8000500D));
        }

        public virtual void Put(string bstrName, object vProp)
        {
            if (vProp == null || (vProp is object[] empty && empty.Length == 0)) PutEx((int)ADS_PROPERTY_OPERATION_ENUM.ADS_PROPERTY_CLEAR, bstrName, null);
            else PutEx((int)ADS_PROPERTY_OPERATION_ENUM.ADS_PROPERTY_UPDATE, bstrName, vProp is object[] ? vProp : new[] { vProp });
        }

        /// <summary>Changes the cache (1 clear, 2 update, 3 append, 4 delete); SetInfo writes the change.</summary>
        public void PutEx(int lnControlCode, string bstrName, object vProp)
        {
            var values = vProp == null ? new List<object>() : (vProp is IEnumerable e && !(vProp is string) && !(vProp is byte[]) ? e.Cast<object>() : new[] { vProp })
                .Select(v => Store.Wire(bstrName, v)).Where(v => v != null).ToList();
            var current = Cached(bstrName)?.ToList() ?? new List<object>();
            switch (lnControlCode)
            {
                case (int)ADS_PROPERTY_OPERATION_ENUM.ADS_PROPERTY_CLEAR: current.Clear(); break;
                case (int)ADS_PROPERTY_OPERATION_ENUM.ADS_PROPERTY_UPDATE: current = values.ToList(); break;
                case (int)ADS_PROPERTY_OPERATION_ENUM.ADS_PROPERTY_APPEND: current.AddRange(values); break;
                case (int)ADS_PROPERTY_OPERATION_ENUM.ADS_PROPERTY_DELETE: current.RemoveAll(c => values.Any(v => Store.SameValue(bstrName, c, v))); break;
                default: throw new COMException("Invalid control code.", unchecked((int)0x80070057));
            }
            _cache[bstrName] = current;
            _changes.Add((lnControlCode, bstrName, values));
        }

        public virtual void SetInfo()
        {
            if (Entry == null)
            {
                var attributes = _cache.Where(c => c.Value.Count > 0).Select(c => ((int)ADS_PROPERTY_OPERATION_ENUM.ADS_PROPERTY_UPDATE, c.Key, c.Value)).ToList();
                string dn = _newDN;
                Entry = DirectoryServer.Perform(this, "Create", dn, () => Store.Add(dn, attributes.ToDictionary(a => a.Key, a => a.Value, StringComparer.OrdinalIgnoreCase)), attributes);
                if (Entry != null) Store.SchemaChanged(Entry.DN);
            }
            else if (_changes.Count > 0)
            {
                var changes = _changes.ToList();
                var entry = Entry;
                DirectoryServer.Perform(this, "Modify", DN, () => { Store.Modify(entry, changes); Store.SchemaChanged(entry.DN); return entry; }, changes);
            }
            _changes.Clear();
            if (Entry != null) GetInfo();
        }

        // ---- IADsContainer ----

        private static string Rdn(string relativeName) => relativeName.Contains('=') ? relativeName : "CN=" + relativeName;

        public object Create(string className, string relativeName)
        {
            if (Entry == null) throw DirectoryError.NoSuchObject(DN);
            var created = For(Store, Where, null, className);
            created._newDN = Rdn(relativeName) + "," + DN;
            created.User = User;
            created._cache["objectClass"] = new List<object> { className };
            created._loaded = true;
            return created;
        }

        public void Delete(string bstrClassName, string bstrRelativeName)
        {
            var child = Store.Require(Rdn(bstrRelativeName) + "," + DN, false);
            DirectoryServer.Perform(this, "Delete", child.DN, () => { Store.Delete(child, false); return child; });
        }

        public object MoveHere(string sourceName, string newName)
        {
            var source = Store.Require(AdsPathInfo.Parse(sourceName).DN, false);
            bool rename = newName != null && DirectoryStore.SameDN(DirectoryStore.ParentDN(source.DN), DN);
            string targetDN = DN;
            var moved = DirectoryServer.Perform(this, rename ? "Rename" : "Move", source.DN, () => Store.Move(source, targetDN, newName), null, rename ? newName : targetDN);
            return Bound(moved ?? source);
        }

        // ---- IEDM ----

        public object get_Control(string name, bool flag) => Controls.TryGetValue(name, out var value) ? value : null;

        public void set_Control(string name, bool flag, object value) => Controls[name] = value;

        public string ExecuteRequest(string request) => DirectoryServer.Service.Execute(request, this);

        // ---- IStandInObject ----

        public ICollection<string> PropertyNames
        {
            get
            {
                if (!_loaded && Entry != null) Load();
                return _cache.Where(c => c.Value.Count > 0).Select(c => c.Key).ToList();
            }
        }

        public IEnumerable<KeyValuePair<string, IDictionary<string, object[]>>> Search(string filter, int scope, string[] attributes, int sizeLimit, bool tombstone, string asq)
        {
            lock (DirectoryServer.Sync)
            {
                IEnumerable<Entry> found;
                if (asq != null && Where.ViaService && asq.Equals("lastKnownParent", StringComparison.OrdinalIgnoreCase))
                    // Through the service, a query over lastKnownParent lists the deleted objects that name this one as their last parent.
                    found = Store.Entries.Where(e => e.IsDeleted && DirectoryStore.SameDN(e.First("lastKnownParent") ?? "", DN) && Store.Matches(e, Filter.Parse(filter))).ToList();
                else if (asq != null)
                    found = Scoped(asq).Select(v => Store.Find((string)v)).Where(e => e != null && Store.Matches(e, Filter.Parse(filter)));
                else
                    found = Store.Search(DN, scope, filter, tombstone || Where.ShowDeleted, sizeLimit);
                return found.Select(e => new KeyValuePair<string, IDictionary<string, object[]>>(Where.PathOf(e.DN), DirectoryServer.Read(Store, Session(e), attributes, v => Store.Typed(v.name, v.value, true)))).ToList();
            }
        }

        /// <summary>An object as this connection reads it: through the service, the client session is this connection's.</summary>
        private Entry Session(Entry entry) => Where.ViaService ? DirectoryServer.Service.Session(entry, User) : entry;

        /// <summary>The values an attribute scope query goes through. Through the service, the controls appended to the path
        /// widen it: memberships with the primary group and the nested ones, managedObjects with what the account owns through
        /// the groups it is in and as a secondary owner.</summary>
        private IEnumerable<object> Scoped(string asq)
        {
            if (!Where.ViaService) return Store.Values(Entry, asq) ?? new List<object>();
            bool on(string control) => Where.Options.IndexOf(control + "=1", StringComparison.OrdinalIgnoreCase) >= 0;
            IEnumerable<string> all(List<object> dns) => (dns ?? new List<object>()).Cast<string>();
            bool owned = asq.Equals("managedObjects", StringComparison.OrdinalIgnoreCase), memberOf = asq.Equals("memberOf", StringComparison.OrdinalIgnoreCase);
            var owners = new List<Entry> { Entry };
            if (owned && on("OwnershipExpansion-InheritedOwnership"))
                owners.AddRange(all(Store.Closure(Entry, "memberOf")).Select(Store.Find).Where(e => e != null));
            var found = owners.SelectMany(o => all(Store.Values(o, asq))).ToList();
            if (owned && on("OwnershipExpansion-SecondaryOwners"))
                found.AddRange(Store.Entries.Where(e => !e.IsDeleted && all(e.Get("edsvaSecondaryOwners")).Any(s => owners.Any(o => DirectoryStore.SameDN(s, o.DN)))).Select(e => e.DN));
            if ((memberOf || asq.Equals("member", StringComparison.OrdinalIgnoreCase)) && on("PrimaryGroup-GetData"))
                found.AddRange(memberOf ? PrimaryGroup(Entry) : Store.Entries.Where(e => !e.IsDeleted && PrimaryGroup(e).Any(g => DirectoryStore.SameDN(g, Entry.DN))).Select(e => e.DN));
            if (on("IndirectMembership-GetData"))
                found.AddRange(found.ToList().Select(Store.Find).Where(e => e != null).SelectMany(e => all(Store.Closure(e, asq))));
            return found.Distinct(StringComparer.OrdinalIgnoreCase).Cast<object>().ToList();
        }

        private IEnumerable<string> PrimaryGroup(Entry entry) =>
            entry.First("primaryGroupID") is string rid && Store.DomainSid != null && Store.FindBySid(DirectoryStore.ParseSid(DirectoryStore.FormatSid(Store.DomainSid) + "-" + rid)) is Entry g
                ? new[] { g.DN } : new string[0];

        public void DeleteTree()
        {
            var entry = Entry ?? throw DirectoryError.NoSuchObject(DN);
            DirectoryServer.Perform(this, "Delete", entry.DN, () => { Store.Delete(entry, true); return entry; });
        }
    }

    public class AdsGroup : AdsObject, IADsGroup
    {
        public AdsGroup(DirectoryStore store, AdsPathInfo where, Entry entry) : base(store, where, entry) { }

        public void Add(string bstrNewItem) => ChangeMembers((int)ADS_PROPERTY_OPERATION_ENUM.ADS_PROPERTY_APPEND, bstrNewItem);

        public void Remove(string bstrItemToBeRemoved) => ChangeMembers((int)ADS_PROPERTY_OPERATION_ENUM.ADS_PROPERTY_DELETE, bstrItemToBeRemoved);

        private void ChangeMembers(int op, string path)
        {
            var member = Store.Require(AdsPathInfo.Parse(path).DN, false);
            var entry = Entry;
            var change = (op, "member", new List<object> { member.DN });
            DirectoryServer.Perform(this, "Modify", entry.DN, () => { Store.Modify(entry, new[] { change }); return entry; }, new List<(int, string, List<object>)> { change });
        }
    }

    public class AdsUser : AdsObject, IADsUser
    {
        public AdsUser(DirectoryStore store, AdsPathInfo where, Entry entry) : base(store, where, entry) { }

        public void SetPassword(string newPassword)
        {
            var entry = Entry ?? throw DirectoryError.NoSuchObject(DN);
            // The new password is ignored in this stub: only the entry reaches Store.SetPassword,
            // and the recorded change is an empty unicodePwd update. IADsUser.SetPassword, by
            // contrast, sets the account's password to the given value.
            DirectoryServer.Perform(this, "Modify", entry.DN, () => { Store.SetPassword(entry); return entry; },
                new List<(int, string, List<object>)> { ((int)ADS_PROPERTY_OPERATION_ENUM.ADS_PROPERTY_UPDATE, "unicodePwd", new List<object>()) });
        }

        /// <summary>The remote-desktop settings (IADsTSUserEx, the ones the service names in DirectoryStore.ServiceRemoteDesktop): ADSI keeps
        /// them in userParameters; the paths are text, the others numbers.</summary>
        private static bool IsTs(string name) => DirectoryStore.ServiceRemoteDesktop.Values.Any(s => s.name.Equals(name, StringComparison.OrdinalIgnoreCase));

        private Dictionary<string, string> Ts() => DirectoryStore.RemoteDesktop(Cached("userParameters")?[0] as string);

        public override object Get(string bstrName) => IsTs(bstrName) && Ts().TryGetValue(bstrName, out string value)
            ? bstrName.StartsWith("TerminalServices", StringComparison.OrdinalIgnoreCase) ? value : int.Parse(value) : base.Get(bstrName);

        public override void Put(string bstrName, object vProp)
        {
            if (!IsTs(bstrName)) { base.Put(bstrName, vProp); return; }
            var settings = Ts();
            if (vProp == null) settings.Remove(bstrName);
            else settings[bstrName] = Convert.ToString(vProp, System.Globalization.CultureInfo.InvariantCulture);
            base.Put("userParameters", DirectoryStore.RemoteDesktopText(settings));
        }
    }

    /// <summary>A class of the schema (".../schema/user"), backed by its classSchema object.</summary>
    public class AdsClass : AdsObject, IADsClass, IEDMClass
    {
        public AdsClass(DirectoryStore store, AdsPathInfo where, Entry entry) : base(store, where, entry) { }

        public override string Name => Entry.First("lDAPDisplayName");
        public override string Class => "Class";
        public string SchemaObjectCN => Entry.First("cn");

        private object Collect(params string[] attributes)
        {
            var names = new List<object>();
            foreach (string cls in Store.ClassChain(Name))
            {
                var schema = Store.ClassSchema(cls);
                foreach (string a in attributes)
                    foreach (var v in schema?.Get(a) ?? new List<object>())
                        if (!names.Contains(v)) names.Add(v);
            }
            return names.ToArray();
        }

        public object MandatoryProperties => Collect("mustContain", "systemMustContain");
        public object OptionalProperties => Collect("mayContain", "systemMayContain");
        public object NamingProperties => new object[] { Store.AttributeSchema(Entry.First("rDNAttID") ?? "cn")?.First("lDAPDisplayName") ?? "cn" };
    }

    /// <summary>An attribute of the schema (".../schema/givenName"), backed by its attributeSchema object.</summary>
    public class AdsProperty : AdsObject, IADsProperty
    {
        public AdsProperty(DirectoryStore store, AdsPathInfo where, Entry entry) : base(store, where, entry) { }

        public override string Name => Entry.First("lDAPDisplayName");
        public override string Class => "Property";
        public string Syntax => Store.Syntax(Name);
    }

    /// <summary>rootDSE: the server's own attributes, some of them read at each GetInfo.</summary>
    public class AdsRootDse : AdsObject
    {
        public AdsRootDse(DirectoryStore store, AdsPathInfo where) : base(store, where, store.RootDse(where.ViaService)) { }

        public override string Name => "RootDSE";
        public override string ADsPath => Where.Provider + "://" + (string.IsNullOrEmpty(Where.Server) ? "" : Where.Server + "/") + "RootDSE";

        public override void GetInfo()
        {
            Entry = Store.RootDse(Where.ViaService);
            base.GetInfo();
        }

        /// <summary>
        /// Every write fails in this stub, unlike Active Directory, which accepts writes of
        /// operational attributes such as schemaUpdateNow to rootDSE.
        /// </summary>
        public override void SetInfo() => throw DirectoryError.Unwilling("rootDSE is read-only here.");
    }
}
