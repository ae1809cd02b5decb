// Stand-in for the domain controller, global catalog and management service the module talks to: one in-process directory, seeded at first bind from DirectoryStandIn.ldif beside this assembly, that answers any server name.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Interop.ActiveDs;

namespace SybeTix.Stubs.Directory
{
    public static class DirectoryServer
    {
        private static DirectoryStore _store;
        private static ManagementService _service;

        /// <summary>Every read and change of the directory holds this lock.</summary>
        public static readonly object Sync = new object();

        static DirectoryServer()
        {
            DirectoryHook.Bind = Bind;
            DirectoryHook.TranslateName = (from, name, to) => { lock (Sync) return TranslateName(Store, from, name, to); };
            DirectoryHook.NameToSid = name =>
            {
                string sid = DirectoryHook.TranslateName((int)ADS_NAME_TYPE_ENUM.ADS_NAME_TYPE_UNKNOWN, name, (int)ADS_NAME_TYPE_ENUM.ADS_NAME_TYPE_SID_OBJECT);
                return sid == null ? null : DirectoryStore.ParseSid(sid);
            };
            DirectoryHook.SidToName = sid => DirectoryHook.TranslateName((int)ADS_NAME_TYPE_ENUM.ADS_NAME_TYPE_SID_OBJECT, DirectoryStore.FormatSid(sid), (int)ADS_NAME_TYPE_ENUM.ADS_NAME_TYPE_NT4);
            DirectoryHook.SendRequest = request => { lock (Sync) return LdapServer.Handle(Store, request); };
        }

        /// <summary>The directory, read from the seed file at first use.</summary>
        public static DirectoryStore Store
        {
            get
            {
                lock (Sync)
                {
                    if (_store == null)
                    {
                        string seed = Path.Combine(Path.GetDirectoryName(typeof(DirectoryServer).Assembly.Location), "DirectoryStandIn.ldif");
                        _store = DirectoryStore.Load(seed);
                    }
                    return _store;
                }
            }
        }

        public static ManagementService Service
        {
            get { lock (Sync) return _service ??= new ManagementService(Store); }
        }

        /// <summary>Binds an ADSI path: "LDAP:", "GC:" or "EDMS:" alone gives the provider's namespace object.</summary>
        public static object Bind(string path, string user, string password, int flags)
        {
            if (path != null && path.EndsWith(":") && !path.Contains('/')) return new AdsNamespace();
            var where = AdsPathInfo.Parse(path);
            var store = Store;
            lock (Sync)
            {
                AdsObject bound;
                if (where.DN.Equals("RootDSE", StringComparison.OrdinalIgnoreCase))
                    bound = new AdsRootDse(store, where);
                else if (where.DN.StartsWith("schema/", StringComparison.OrdinalIgnoreCase))
                {
                    string name = where.DN.Substring(7);
                    var cls = store.ClassSchema(name);
                    var attribute = cls == null ? store.AttributeSchema(name) : null;
                    if (cls == null && attribute == null)
                        throw new DirectoryError(System.DirectoryServices.Protocols.ResultCode.NoSuchObject, unchecked((int)0x80005000), "The schema has no class or attribute named " + name + ".");
                    bound = cls != null ? new AdsClass(store, where, cls) : new AdsProperty(store, where, attribute);
                }
                else
                    bound = AdsObject.For(store, where, store.Require(where.DN.Length == 0 ? store.DomainDN : where.DN, true));
                // With no user given, the bound object records the domain's Administrator, where
                // ADSI binds with the security context of the calling process.
                bound.User = string.IsNullOrEmpty(user) ? store.NetBiosName + "\\Administrator" : user;
                return bound;
            }
        }

        /// <summary>Runs a change: through the management service for objects bound by "EDMS://", else directly.</summary>
        internal static Entry Perform(AdsObject actor, string kind, string dn, Func<Entry> apply, List<(int op, string name, List<object> values)> changes = null, string detail = null)
        {
            lock (Sync)
                return actor.ADsPath.StartsWith("EDMS:", StringComparison.OrdinalIgnoreCase) ? Service.Perform(actor, kind, dn, apply, changes, detail) : apply();
        }

        /// <summary>The attributes of an entry a search returns: all of them, or those asked for (with "*" for all), each converted.</summary>
        internal static IDictionary<string, object[]> Read(DirectoryStore store, Entry entry, string[] attributes, Func<(string name, object value), object> convert)
        {
            var names = attributes == null || attributes.Length == 0 || attributes.Contains("*") ? store.Names(entry).ToList() : new List<string>();
            if (attributes != null) names.AddRange(attributes.Where(a => a != "*" && !names.Contains(a, StringComparer.OrdinalIgnoreCase)));
            var result = new Dictionary<string, object[]>(StringComparer.OrdinalIgnoreCase);
            foreach (string asked in names)
            {
                string name = asked;
                var values = store.Values(entry, name);
                // Only ranges asked for by name are cut here, so all values come back at once
                // otherwise; a DC also splits on its own an attribute with more values than its
                // MaxValRange limit (1500 by default) and names it with a range.
                int range = name.IndexOf(";range=", StringComparison.OrdinalIgnoreCase);
                if (values != null && range >= 0)
                {
                    // A range of the values ("member;range=0-999"); the last one comes back named "…;range=N-*".
                    string[] bounds = name.Substring(range + 7).Split('-');
                    int low = int.Parse(bounds[0], CultureInfo.InvariantCulture);
                    int high = bounds[1] == "*" ? int.MaxValue : int.Parse(bounds[1], CultureInfo.InvariantCulture);
                    values = values.Skip(low).Take(high == int.MaxValue ? int.MaxValue : high - low + 1).ToList();
                    bool last = high == int.MaxValue || high >= store.Values(entry, name).Count - 1;
                    name = name.Substring(0, range) + ";range=" + low + "-" + (last ? "*" : bounds[1]);
                    if (values.Count == 0) values = null;
                }
                if (values != null) result[name] = values.Select(v => convert((name, v))).ToArray();
            }
            return result;
        }

        /// <summary>A name from one ADS_NAME_TYPE_ENUM form to another (1 DN, 2 canonical, 3 NT4, 8 any, 9 UPN, 12 SID string).</summary>
        internal static string TranslateName(DirectoryStore store, int from, string name, int to)
        {
            if (string.IsNullOrEmpty(name)) return null;
            Entry entry = null;
            bool any = from == (int)ADS_NAME_TYPE_ENUM.ADS_NAME_TYPE_UNKNOWN;
            if ((any || from == 1) && name.Contains('=')) entry = store.Find(name);
            if (entry == null && (any || from == 12) && name.StartsWith("S-1-", StringComparison.OrdinalIgnoreCase))
                entry = store.FindBySid(DirectoryStore.ParseSid(name));
            if (entry == null && (any || from == 3) && name.Contains('\\'))
            {
                string domain = name.Substring(0, name.IndexOf('\\')), account = name.Substring(name.IndexOf('\\') + 1);
                entry = store.Entries.FirstOrDefault(e => !e.IsDeleted && NetBios(store, e).Equals(domain, StringComparison.OrdinalIgnoreCase)
                    && (string.Equals(e.First("sAMAccountName"), account, StringComparison.OrdinalIgnoreCase) || (e.Get("sAMAccountName") == null && e.Get("objectSid") != null && string.Equals(e.First("name"), account, StringComparison.OrdinalIgnoreCase))));
                if (entry == null && account.Length == 0 && domain.Equals(store.NetBiosName, StringComparison.OrdinalIgnoreCase)) entry = store.Find(store.DomainDN);
            }
            if (entry == null && (any || from == 9) && name.Contains('@'))
                entry = store.Entries.FirstOrDefault(e => !e.IsDeleted && string.Equals(e.First("userPrincipalName"), name, StringComparison.OrdinalIgnoreCase));
            if (entry == null && (any || from == 2) && name.Contains('/'))
                entry = store.Entries.FirstOrDefault(e => !e.IsDeleted && string.Equals(store.CanonicalName(e.DN), name.TrimEnd('/') + (name.EndsWith("/") ? "/" : ""), StringComparison.OrdinalIgnoreCase));
            if (entry == null && any)
                entry = store.Entries.FirstOrDefault(e => !e.IsDeleted && e.Get("objectSid") != null && string.Equals(e.First("sAMAccountName") ?? e.First("name"), name, StringComparison.OrdinalIgnoreCase));
            // A name that resolves to no entry gives null, where IADsNameTranslate fails with an
            // error instead.
            if (entry == null) return null;
            switch (to)
            {
                case 1: return entry.DN;
                case 2: return store.CanonicalName(entry.DN);
                case 3:
                    string sam = entry.First("sAMAccountName") ?? (entry.Is("domainDNS") ? "" : entry.First("name"));
                    string domainName = NetBios(store, entry);
                    return domainName.Length == 0 ? sam : domainName + "\\" + sam;
                case 9: return entry.First("userPrincipalName");
                case 12: return entry.Get("objectSid")?[0] is byte[] sid ? DirectoryStore.FormatSid(sid) : null;
                // Other output forms, such as the GUID or display-name forms, fall back to the DN,
                // where IADsNameTranslate gives the name in the form asked for.
                default: return entry.DN;
            }
        }

        /// <summary>The NetBIOS domain an account belongs to: the domain's, BUILTIN's, NT AUTHORITY's, or none (Everyone).</summary>
        private static string NetBios(DirectoryStore store, Entry entry)
        {
            if (!(entry.Get("objectSid")?[0] is byte[] sid)) return store.NetBiosName;
            string s = DirectoryStore.FormatSid(sid);
            if (s.StartsWith("S-1-5-32-")) return "BUILTIN";
            if (s.StartsWith("S-1-5-21-")) return store.NetBiosName;
            if (s.StartsWith("S-1-5-")) return "NT AUTHORITY";
            return "";
        }
    }
}
