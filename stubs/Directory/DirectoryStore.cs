// Stand-in for the domain controller's directory: the tree of objects with their attributes, the schema read from it, and the changes a DC makes (add, modify, delete to a tombstone, move, rename, restore).
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Interop.ActiveDs;

namespace SybeTix.Stubs.Directory
{
    /// <summary>One object: its DN and its attributes, each a list of values held as on the wire (string or byte[]).</summary>
    public class Entry
    {
        public Entry(string dn) { DN = dn; }

        public string DN { get; internal set; }

        public Dictionary<string, List<object>> Attributes { get; } = new Dictionary<string, List<object>>(StringComparer.OrdinalIgnoreCase);

        public List<object> Get(string name) => Attributes.TryGetValue(name, out var values) && values.Count > 0 ? values : null;

        public string First(string name) => Get(name)?[0] as string;

        public bool Is(string objectClass) => Get("objectClass")?.Any(c => string.Equals((string)c, objectClass, StringComparison.OrdinalIgnoreCase)) == true;

        public bool IsDeleted => string.Equals(First("isDeleted"), "TRUE", StringComparison.OrdinalIgnoreCase);

        public void Set(string name, params object[] values)
        {
            if (values == null || values.Length == 0) Attributes.Remove(name);
            else Attributes[name] = values.ToList();
        }
    }

    /// <summary>A failure as the directory reports it: an LDAP result code and the HRESULT ADSI gives for it.</summary>
    public class DirectoryError : DirectoryServicesCOMException
    {
        public DirectoryError(System.DirectoryServices.Protocols.ResultCode code, int hresult, string message) : base(message, hresult) { Code = code; }

        public System.DirectoryServices.Protocols.ResultCode Code { get; }

        public static DirectoryError NoSuchObject(string dn) => new DirectoryError(System.DirectoryServices.Protocols.ResultCode.NoSuchObject, unchecked((int)0x80072030), "There is no such object on the server. (" + dn + ")");
        public static DirectoryError Exists(string dn) => new DirectoryError(System.DirectoryServices.Protocols.ResultCode.EntryAlreadyExists, unchecked((int)0x80071392), "The object already exists. (" + dn + ")");
        public static DirectoryError NotLeaf(string dn) => new DirectoryError(System.DirectoryServices.Protocols.ResultCode.NotAllowedOnNonLeaf, unchecked((int)0x80072015), "The operation is not allowed on a non-leaf object. (" + dn + ")");
        public static DirectoryError Constraint(string message) => new DirectoryError(System.DirectoryServices.Protocols.ResultCode.ConstraintViolation, unchecked((int)0x8007202F), message);
        public static DirectoryError Unwilling(string message) => new DirectoryError(System.DirectoryServices.Protocols.ResultCode.UnwillingToPerform, unchecked((int)0x80072035), message);
        public static DirectoryError ValueExists(string name) => new DirectoryError(System.DirectoryServices.Protocols.ResultCode.AttributeOrValueExists, unchecked((int)0x8007200D), "The specified value already exists. (" + name + ")");
    }

    /// <summary>The directory: entries in the seed's order (new ones after), found by their normalized DN.</summary>
    public partial class DirectoryStore
    {
        private readonly List<Entry> _entries = new List<Entry>();
        private readonly Dictionary<string, Entry> _byKey = new Dictionary<string, Entry>();
        private long _usn = 12000;
        /// <summary>
        /// RIDs for new users and groups come from this counter in order, starting at 1600, where a
        /// DC draws them from the RID pool the RID master hands it.
        /// </summary>
        private int _nextRid = 1600;

        public string DomainDN { get; private set; }
        public string ConfigurationDN => "CN=Configuration," + DomainDN;
        public string SchemaDN => "CN=Schema," + ConfigurationDN;
        public string DeletedObjectsDN => "CN=Deleted Objects," + DomainDN;
        public string NetBiosName { get; private set; }
        public byte[] DomainSid { get; private set; }

        public IEnumerable<Entry> Entries => _entries;

        /// <summary>Reads the seed: LDIF records ("dn: ..." then "name: value" lines, "name:: base64" for bytes, a blank line between records).</summary>
        public static DirectoryStore Load(string path)
        {
            var store = new DirectoryStore();
            Entry current = null;
            foreach (string raw in File.ReadAllLines(path).Append(""))
            {
                // Folded lines, the continuations that LDIF starts with a single space, are not
                // joined to the line before, so each line must hold a whole attribute value.
                string line = raw.TrimEnd();
                if (line.StartsWith("#")) continue;
                if (line.Length == 0)
                {
                    if (current != null) store.Seed(current);
                    current = null;
                    continue;
                }
                int colon = line.IndexOf(':');
                string name = line.Substring(0, colon);
                bool binary = line.Length > colon + 1 && line[colon + 1] == ':';
                string text = line.Substring(colon + (binary ? 2 : 1)).Trim();
                if (name == "dn") { current = new Entry(text); continue; }
                // Every "::" value is kept as a byte array, though LDIF also base64-encodes text
                // (a value with a leading space or non-ASCII characters), which a DC would hold as
                // a string.
                object value = binary ? Convert.FromBase64String(text) : text;
                if (!current.Attributes.TryGetValue(name, out var list)) current.Attributes[name] = list = new List<object>();
                list.Add(value);
            }
            foreach (var entry in store._entries) store.Complete(entry);
            return store;
        }

        private Entry _rootDseSeed;

        /// <summary>rootDSE: the seed's static attributes (the service's own, eds…, only through the service) and the ones read from the tree now.</summary>
        public Entry RootDse(bool viaService)
        {
            var root = new Entry("");
            foreach (var pair in _rootDseSeed?.Attributes ?? new Dictionary<string, List<object>>())
                if (viaService || !pair.Key.StartsWith("eds", StringComparison.OrdinalIgnoreCase)) root.Attributes[pair.Key] = pair.Value.ToList();
            root.Set("defaultNamingContext", DomainDN);
            root.Set("rootDomainNamingContext", DomainDN);
            root.Set("configurationNamingContext", ConfigurationDN);
            root.Set("schemaNamingContext", SchemaDN);
            // Through the service, its own configuration (access templates, links, policies) is a naming context too.
            root.Set("namingContexts", new object[] { DomainDN, ConfigurationDN, SchemaDN }.Concat(viaService ? root.Get("edsaEDMConfigurationDN") ?? new List<object>() : new List<object>()).ToArray());
            root.Set("subschemaSubentry", "CN=Aggregate," + SchemaDN);
            root.Set("currentTime", Time(DateTime.UtcNow));
            root.Set("highestCommittedUSN", _usn.ToString(CultureInfo.InvariantCulture));
            if (viaService)
            {
                // The service hands its rootDSE out typed: the time, the USN, its flags and the session's GUID.
                root.Set("currentTime", DateTime.UtcNow);
                root.Set("edsvaHighestCommittedUsn", _usn);
                foreach (var flag in root.Attributes.Keys.Where(k => k.StartsWith("edsvaIs", StringComparison.OrdinalIgnoreCase)).ToList())
                    root.Set(flag, string.Equals(root.First(flag), "TRUE", StringComparison.OrdinalIgnoreCase));
                if (root.First("edsvaClientContextGUID") is string session) root.Set("edsvaClientContextGUID", Guid.Parse(session).ToByteArray());
            }
            return root;
        }

        private void Seed(Entry entry)
        {
            if (entry.DN.Equals("RootDSE", StringComparison.OrdinalIgnoreCase)) { _rootDseSeed = entry; return; }
            if (entry.Is("domainDNS") && DomainDN == null)
            {
                DomainDN = entry.DN;
                NetBiosName = entry.First("nETBIOSName") ?? RdnValue(SplitDN(entry.DN)[0]).ToUpperInvariant();
                entry.Attributes.Remove("nETBIOSName");
                DomainSid = ParseSid(entry.First("objectSid"));
            }
            Insert(entry);
        }

        /// <summary>Once all of the seed is read (the schema with it): the SIDs in their binary form and what a DC generates.</summary>
        private void Complete(Entry entry)
        {
            foreach (string name in entry.Attributes.Keys.Where(n => Syntax(n) == "Sid").ToList())
            {
                string sid = entry.First(name);
                if (sid != null && sid.StartsWith("S-", StringComparison.OrdinalIgnoreCase)) entry.Set(name, ParseSid(sid));
                else if (sid != null && int.TryParse(sid, out int rid)) entry.Set(name, ParseSid(FormatSid(DomainSid) + "-" + rid));
            }
            AddGenerated(entry);
        }

        // ---- DNs ----

        /// <summary>The RDNs of a DN, split at the commas that are not escaped.</summary>
        public static List<string> SplitDN(string dn)
        {
            var parts = new List<string>();
            if (string.IsNullOrWhiteSpace(dn)) return parts;
            var sb = new StringBuilder();
            for (int i = 0; i < dn.Length; i++)
            {
                char c = dn[i];
                if (c == '\\' && i + 1 < dn.Length) { sb.Append(c).Append(dn[++i]); continue; }
                if (c == ',' || c == ';') { parts.Add(sb.ToString().Trim()); sb.Clear(); continue; }
                sb.Append(c);
            }
            parts.Add(sb.ToString().Trim());
            return parts;
        }

        public static string RdnValue(string rdn)
        {
            int eq = rdn.IndexOf('=');
            return eq < 0 ? rdn : rdn.Substring(eq + 1).Trim();
        }

        /// <summary>The naming attribute of an RDN, in capitals as the directory gives it back ("cn=x" gives "CN").</summary>
        public static string RdnType(string rdn)
        {
            int eq = rdn.IndexOf('=');
            return eq < 0 ? "CN" : rdn.Substring(0, eq).Trim().ToUpperInvariant();
        }

        public static string Key(string dn) => string.Join(",", SplitDN(dn).Select(r => RdnType(r) + "=" + RdnValue(r).Replace("\\/", "/"))).ToLowerInvariant();

        /// <summary>The naming attribute of an RDN under its schema name ("CN" gives "cn").</summary>
        private string Naming(string rdn) => AttributeSchema(RdnType(rdn))?.First("lDAPDisplayName") ?? RdnType(rdn).ToLowerInvariant();

        public static string ParentDN(string dn) => string.Join(",", SplitDN(dn).Skip(1));

        public static bool SameDN(string a, string b) => Key(a) == Key(b);

        /// <summary>Whether dn is below (or, with orSelf, equal to) root.</summary>
        public static bool IsUnder(string dn, string root, bool orSelf)
        {
            string k = Key(dn), r = Key(root);
            return (orSelf && k == r) || (r.Length == 0 ? k.Length > 0 : k.EndsWith("," + r));
        }

        // ---- lookup ----

        public Entry Find(string dn)
        {
            if (dn == null) return null;
            string trimmed = dn.Trim();
            if (trimmed.StartsWith("<GUID=", StringComparison.OrdinalIgnoreCase))
            {
                // "<GUID=hex>" gives the GUID's bytes in their binary order; the dashed form is its string.
                string value = trimmed.Substring(6).TrimEnd('>');
                var guid = value.Length == 32 ? new Guid(Convert.FromHexString(value)) : Guid.Parse(value);
                return _entries.FirstOrDefault(e => e.Get("objectGUID")?[0] is byte[] b && new Guid(b) == guid);
            }
            if (trimmed.StartsWith("<SID=", StringComparison.OrdinalIgnoreCase))
                return FindBySid(ParseSid(trimmed.Substring(5).TrimEnd('>')));
            return _byKey.TryGetValue(Key(trimmed), out var entry) ? entry : null;
        }

        public Entry Require(string dn, bool showDeleted)
        {
            var entry = Find(dn);
            if (entry == null || (entry.IsDeleted && !showDeleted)) throw DirectoryError.NoSuchObject(dn);
            return entry;
        }

        public Entry FindBySid(byte[] sid) => sid == null ? null : _entries.FirstOrDefault(e => !e.IsDeleted && e.Get("objectSid")?[0] is byte[] b && b.SequenceEqual(sid));

        /// <summary>The children of an object; those of the service's "CN=Active Directory" (an edsDomainsCollection) are the domains.</summary>
        public IEnumerable<Entry> Children(string dn) => Find(dn)?.Is("edsDomainsCollection") == true ? Domains
            : _entries.Where(e => SplitDN(e.DN).Count == SplitDN(dn).Count + 1 && IsUnder(e.DN, dn, false));

        public IEnumerable<Entry> Domains => _entries.Where(e => e.Is("domainDNS"));

        private void Insert(Entry entry)
        {
            _byKey[Key(entry.DN)] = entry;
            _entries.Add(entry);
        }

        // ---- values ----

        public static string Time(DateTime t) => t.ToUniversalTime().ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture) + ".0Z";

        public static DateTime ParseTime(string s)
        {
            string digits = s.Length >= 14 ? s.Substring(0, 14) : s.Substring(0, 12);
            return DateTime.ParseExact(digits, digits.Length == 14 ? "yyyyMMddHHmmss" : "yyMMddHHmmss", CultureInfo.InvariantCulture,
                DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);
        }

        public static byte[] ParseSid(string sid)
        {
            if (sid == null) return null;
            string[] parts = sid.Split('-');
            var bytes = new List<byte> { byte.Parse(parts[1]), (byte)(parts.Length - 3) };
            long authority = long.Parse(parts[2]);
            for (int i = 5; i >= 0; i--) bytes.Add((byte)(authority >> (8 * i)));
            for (int i = 3; i < parts.Length; i++) bytes.AddRange(BitConverter.GetBytes(uint.Parse(parts[i])));
            return bytes.ToArray();
        }

        public static string FormatSid(byte[] sid)
        {
            long authority = 0;
            for (int i = 2; i < 8; i++) authority = (authority << 8) | sid[i];
            var sb = new StringBuilder("S-" + sid[0] + "-" + authority);
            for (int i = 0; i < sid[1]; i++) sb.Append('-').Append(BitConverter.ToUInt32(sid, 8 + 4 * i));
            return sb.ToString();
        }

        // ---- changes ----

        private void Touch(Entry entry)
        {
            entry.Set("whenChanged", Time(DateTime.UtcNow));
            entry.Set("uSNChanged", (++_usn).ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>What a DC adds to a new object: its naming attributes, class chain, category, GUID, SID, times and USNs, and the defaults of users, computers and groups (and of the service's objects, which are not predefined unless seeded so).</summary>
        private void AddGenerated(Entry entry)
        {
            string rdn = SplitDN(entry.DN)[0];
            entry.Set("distinguishedName", entry.DN);
            if (entry.Get(RdnType(rdn)) == null) entry.Set(Naming(rdn), RdnValue(rdn));
            entry.Set("name", RdnValue(rdn));
            string cls = (string)entry.Get("objectClass")?.Last();
            if (cls != null)
            {
                entry.Set("objectClass", ClassChain(cls).Cast<object>().ToArray());
                if (entry.Get("objectCategory") == null)
                {
                    var schema = ClassSchema(cls);
                    entry.Set("objectCategory", schema?.First("defaultObjectCategory") ?? "CN=" + (schema?.First("cn") ?? cls) + "," + SchemaDN);
                }
            }
            if (entry.Get("objectGUID") == null) entry.Set("objectGUID", Guid.NewGuid().ToByteArray());
            bool principal = entry.Is("user") || entry.Is("group");
            if (principal && entry.Get("objectSid") == null && DomainSid != null)
                entry.Set("objectSid", ParseSid(FormatSid(DomainSid) + "-" + (_nextRid++)));
            if (entry.Is("edsTop") && entry.Get("edsaIsPredefined") == null) entry.Set("edsaIsPredefined", "FALSE");
            if (entry.Is("group") && entry.Get("groupType") == null) entry.Set("groupType", "-2147483646");
            if (entry.Is("group")) entry.Set("sAMAccountType", (GroupTypeOf(entry) & 0x80000000) != 0 ? (GroupTypeOf(entry) & 4) != 0 ? "536870912" : "268435456" : (GroupTypeOf(entry) & 4) != 0 ? "536870913" : "268435457");
            if (entry.Is("computer"))
            {
                if (entry.Get("userAccountControl") == null) entry.Set("userAccountControl", "4096");
                if (entry.Get("sAMAccountName") == null) entry.Set("sAMAccountName", RdnValue(rdn).ToUpperInvariant() + "$");
                entry.Set("sAMAccountType", "805306369");
            }
            else if (entry.Is("user"))
            {
                if (entry.Get("userAccountControl") == null) entry.Set("userAccountControl", "546");
                entry.Set("sAMAccountType", "805306368");
            }
            if (entry.Is("user") && entry.Get("primaryGroupID") == null) entry.Set("primaryGroupID", entry.Is("computer") ? "515" : "513");
            if (principal && entry.Get("sAMAccountName") == null) entry.Set("sAMAccountName", RdnValue(rdn));
            if (entry.Is("user") && entry.Get("pwdLastSet") == null) entry.Set("pwdLastSet", "0");
            if (entry.Is("user") && entry.Get("accountExpires") == null) entry.Set("accountExpires", long.MaxValue.ToString(CultureInfo.InvariantCulture));
            if (entry.Get("instanceType") == null) entry.Set("instanceType", "4");
            // Every new object gets the same fixed descriptor, where a DC builds it from the
            // defaultSecurityDescriptor of the object's class in the schema.
            if (entry.Get("nTSecurityDescriptor") == null && DomainSid != null) entry.Set("nTSecurityDescriptor", DefaultSecurityDescriptor());
            Inherit(entry);
            string now = Time(DateTime.UtcNow);
            if (entry.Get("whenCreated") == null) entry.Set("whenCreated", now);
            entry.Set("whenChanged", entry.First("whenCreated"));
            string usn = (++_usn).ToString(CultureInfo.InvariantCulture);
            entry.Set("uSNCreated", usn);
            entry.Set("uSNChanged", usn);
        }

        /// <summary>A self-relative security descriptor: owner and group Domain Admins; full control for Domain Admins and SYSTEM, read for Authenticated Users.</summary>
        private byte[] DefaultSecurityDescriptor()
        {
            byte[] admins = ParseSid(FormatSid(DomainSid) + "-512"), system = ParseSid("S-1-5-18"), users = ParseSid("S-1-5-11");
            var aces = new List<byte>();
            foreach (var (sid, mask) in new[] { (admins, 0xF01FFu), (system, 0xF01FFu), (users, 0x20094u) })
            {
                aces.AddRange(new byte[] { 0, 0 });
                aces.AddRange(BitConverter.GetBytes((ushort)(8 + sid.Length)));
                aces.AddRange(BitConverter.GetBytes(mask));
                aces.AddRange(sid);
            }
            var sd = new List<byte> { 1, 0 };
            sd.AddRange(BitConverter.GetBytes((ushort)0x8004));
            int owner = 20, group = owner + admins.Length, dacl = group + admins.Length;
            foreach (int offset in new[] { owner, group, 0, dacl }) sd.AddRange(BitConverter.GetBytes(offset));
            sd.AddRange(admins);
            sd.AddRange(admins);
            sd.AddRange(new byte[] { 2, 0 });
            sd.AddRange(BitConverter.GetBytes((ushort)(8 + aces.Count)));
            sd.AddRange(BitConverter.GetBytes((ushort)3));
            sd.AddRange(new byte[] { 0, 0 });
            sd.AddRange(aces);
            return sd.ToArray();
        }

        /// <summary>Inheritance as a DC keeps it: unless its DACL is protected, an object holds its own ACEs and those its parent hands down
        /// (the container-inherit ones; one meant for another class only as inherit-only, to pass on); its subtree follows.</summary>
        private void Inherit(Entry entry)
        {
            if (!(entry.Get("nTSecurityDescriptor")?[0] is byte[] sd) || !(Find(ParentDN(entry.DN))?.Get("nTSecurityDescriptor")?[0] is byte[] parentSd)) return;
            if ((BitConverter.ToUInt16(sd, 2) & 0x1000) == 0)
            {
                var classes = (entry.Get("objectClass") ?? new List<object>()).Select(c => ClassSchema((string)c)?.Get("schemaIDGUID")?[0] as byte[]).Where(g => g != null).ToList();
                var aces = Aces(sd).Where(a => (a[1] & 0x10) == 0).ToList();
                foreach (var ace in Aces(parentSd).Where(a => (a[1] & 0x2) != 0))
                {
                    bool noPropagate = (ace[1] & 0x4) != 0, applies = InheritedObjectType(ace) is not byte[] type || classes.Any(g => g.SequenceEqual(type));
                    if (noPropagate && !applies) continue;
                    var copy = (byte[])ace.Clone();
                    copy[1] = (byte)(0x10 | (noPropagate ? 0 : ace[1] & 0x3) | (applies ? 0 : 0x8) | (ace[1] & 0xC0));
                    aces.Add(copy);
                }
                entry.Set("nTSecurityDescriptor", WithDacl(sd, aces));
            }
            foreach (var child in Children(entry.DN).ToList()) Inherit(child);
        }

        /// <summary>The ACEs of a self-relative descriptor's DACL, each in its binary form.</summary>
        private static IEnumerable<byte[]> Aces(byte[] sd)
        {
            int acl = BitConverter.ToInt32(sd, 16);
            if (acl == 0) yield break;
            for (int i = 0, p = acl + 8; i < BitConverter.ToUInt16(sd, acl + 4); i++, p += BitConverter.ToUInt16(sd, p + 2))
                yield return sd.Skip(p).Take(BitConverter.ToUInt16(sd, p + 2)).ToArray();
        }

        /// <summary>The class an object ACE is inherited by, where it names one.</summary>
        private static byte[] InheritedObjectType(byte[] ace)
        {
            if (ace[0] < 5 || ace[0] > 8) return null;
            int flags = BitConverter.ToInt32(ace, 8);
            return (flags & 2) == 0 ? null : ace.Skip(12 + ((flags & 1) != 0 ? 16 : 0)).Take(16).ToArray();
        }

        /// <summary>A self-relative descriptor with its owner, group and SACL and the DACL given.</summary>
        private static byte[] WithDacl(byte[] sd, List<byte[]> aces)
        {
            int sidLength(int off) => 8 + 4 * sd[off + 1];
            byte[] part(int at, Func<int, int> length) => BitConverter.ToInt32(sd, at) is int off && off != 0 ? sd.Skip(off).Take(length(off)).ToArray() : null;
            var acl = new List<byte> { (byte)(aces.Any(a => a[0] >= 5) ? 4 : 2), 0 };
            acl.AddRange(BitConverter.GetBytes((ushort)(8 + aces.Sum(a => a.Length))));
            acl.AddRange(BitConverter.GetBytes((ushort)aces.Count));
            acl.AddRange(new byte[] { 0, 0 });
            acl.AddRange(aces.SelectMany(a => a));
            var parts = new[] { part(4, sidLength), part(8, sidLength), part(12, off => BitConverter.ToUInt16(sd, off + 2)), acl.ToArray() };
            var result = new List<byte> { sd[0], sd[1] };
            result.AddRange(BitConverter.GetBytes((ushort)(BitConverter.ToUInt16(sd, 2) | 0x8004)));
            int offset = 20;
            foreach (var p in parts) { result.AddRange(BitConverter.GetBytes(p == null ? 0 : offset)); offset += p?.Length ?? 0; }
            foreach (var p in parts.Where(p => p != null)) result.AddRange(p);
            return result.ToArray();
        }

        private static long GroupTypeOf(Entry entry) => (uint)int.Parse(entry.First("groupType") ?? "0", CultureInfo.InvariantCulture);

        public Entry Add(string dn, Dictionary<string, List<object>> attributes)
        {
            string parent = ParentDN(dn);
            if (Find(dn) != null) throw DirectoryError.Exists(dn);
            Require(parent, false);
            if (attributes.Keys.All(k => !k.Equals("objectClass", StringComparison.OrdinalIgnoreCase)))
                throw new DirectoryError(System.DirectoryServices.Protocols.ResultCode.ObjectClassViolation, unchecked((int)0x80072014), "An object class is required. (" + dn + ")");
            var entry = new Entry(NormalizeDN(dn));
            // Each attribute is checked only to be defined in the schema and to fit its syntax; a
            // DC also refuses attributes the object's classes do not allow and requires their
            // mandatory ones, neither of which is checked here.
            foreach (var pair in attributes) entry.Attributes[Known(pair.Key)] = Checked(pair.Key, pair.Value.ToList());
            // The password given at creation is dropped and no password policy applies, where a DC
            // stores it and refuses one that breaks the policy.
            entry.Attributes.Remove("unicodePwd");
            if (entry.Is("user") || entry.Is("group"))
            {
                string sam = entry.First("sAMAccountName");
                if (sam != null && _entries.Any(e => !e.IsDeleted && string.Equals(e.First("sAMAccountName"), sam, StringComparison.OrdinalIgnoreCase)))
                    throw DirectoryError.Exists(sam);
            }
            AddGenerated(entry);
            Insert(entry);
            return entry;
        }

        private string NormalizeDN(string dn)
        {
            var rdns = SplitDN(dn);
            var parent = Find(ParentDN(dn));
            return RdnType(rdns[0]) + "=" + RdnValue(rdns[0]) + (parent != null ? "," + parent.DN : rdns.Count > 1 ? "," + ParentDN(dn) : "");
        }

        /// <summary>One change of an attribute: 1 clear, 2 replace, 3 append, 4 delete the values given (the ADS_PROPERTY_OPERATION_ENUM codes).</summary>
        public void Modify(Entry entry, IEnumerable<(int op, string name, List<object> values)> changes)
        {
            foreach (var (op, name, values) in changes)
            {
                // Any change of unicodePwd, whatever its operation or values, only stamps
                // pwdLastSet and clears badPwdCount; a DC also checks the value's form (a quoted
                // UTF-16LE string) and the password policy, and verifies the old password when a
                // delete of it comes with an add of the new one.
                if (name.Equals("unicodePwd", StringComparison.OrdinalIgnoreCase)) { SetPassword(entry); continue; }
                if (name.Equals("isDeleted", StringComparison.OrdinalIgnoreCase) || name.Equals("distinguishedName", StringComparison.OrdinalIgnoreCase))
                    throw DirectoryError.Unwilling("The attribute " + name + " is kept by the directory.");
                Known(name);
                var current = entry.Get(name)?.ToList() ?? new List<object>();
                object resolved(object v) => IsDnSyntax(name) && v is string s && Find(s) is Entry e ? e.DN : v;
                switch (op)
                {
                    case (int)ADS_PROPERTY_OPERATION_ENUM.ADS_PROPERTY_CLEAR: current.Clear(); break;
                    case (int)ADS_PROPERTY_OPERATION_ENUM.ADS_PROPERTY_UPDATE: current = values.ToList(); break;
                    case (int)ADS_PROPERTY_OPERATION_ENUM.ADS_PROPERTY_APPEND:
                        foreach (var v in values.Select(resolved))
                        {
                            if (current.Any(c => SameValue(name, c, v))) throw DirectoryError.ValueExists(name);
                            current.Add(v);
                        }
                        break;
                    case (int)ADS_PROPERTY_OPERATION_ENUM.ADS_PROPERTY_DELETE:
                        foreach (var v in values.Select(resolved))
                        {
                            int i = current.FindIndex(c => SameValue(name, c, v));
                            if (i < 0) throw new DirectoryError(System.DirectoryServices.Protocols.ResultCode.NoSuchAttribute, unchecked((int)0x8007200A), "The value is not in the attribute. (" + name + ")");
                            current.RemoveAt(i);
                        }
                        break;
                }
                current = Checked(name, current);
                if (name.Equals("sAMAccountName", StringComparison.OrdinalIgnoreCase) && current.Count == 1 && _entries.Any(e => e != entry && !e.IsDeleted && SameValue(name, e.First(name), current[0])))
                    throw DirectoryError.Exists((string)current[0]);
                if (IsDnSyntax(name)) current = current.Select(v => Find((string)v)?.DN ?? (IsLinked(name) ? throw DirectoryError.NoSuchObject((string)v) : v)).ToList();
                entry.Set(name, current.ToArray());
                if (name.Equals("nTSecurityDescriptor", StringComparison.OrdinalIgnoreCase)) Inherit(entry);
            }
            Touch(entry);
        }

        /// <summary>An attribute the schema defines, as named; others are refused as on a DC.</summary>
        private string Known(string name) => AttributeSchema(name) != null ? name
            : throw new DirectoryError(System.DirectoryServices.Protocols.ResultCode.UndefinedAttributeType, unchecked((int)0x8007200C), "The attribute is not defined in the schema. (" + name + ")");

        /// <summary>The values of an attribute as its syntax allows them: numbers for integers, TRUE or FALSE for booleans, one value where it is single-valued.</summary>
        private List<object> Checked(string name, List<object> values)
        {
            string syntax = Syntax(name);
            bool valid(object v) => syntax switch
            {
                "Integer" or "Enumeration" => int.TryParse(v as string, NumberStyles.Integer, CultureInfo.InvariantCulture, out _),
                "INTEGER8" => long.TryParse(v as string, NumberStyles.Integer, CultureInfo.InvariantCulture, out _),
                "Boolean" => v is "TRUE" or "FALSE",
                "GeneralizedTime" or "UTCTime" => v is string t && t.Length >= 12 && t.Take(12).All(char.IsDigit),
                _ => true,
            };
            if (!values.All(valid))
                throw new DirectoryError(System.DirectoryServices.Protocols.ResultCode.InvalidAttributeSyntax, unchecked((int)0x8007200B), "The value does not fit the syntax of " + name + ".");
            // For pwdLastSet the return below keeps any integer as given and turns only -1 into
            // the time of the write, where a DC accepts only 0 and -1 when pwdLastSet is written.
            if (values.Count > 1 && IsSingleValued(name)) throw DirectoryError.Constraint("The attribute " + name + " takes one value.");
            // pwdLastSet written as -1 is the time of the write.
            return name.Equals("pwdLastSet", StringComparison.OrdinalIgnoreCase) && values.Count == 1 && "-1".Equals(values[0]) ? new List<object> { DateTime.UtcNow.ToFileTimeUtc().ToString(CultureInfo.InvariantCulture) } : values;
        }

        public void SetPassword(Entry entry)
        {
            entry.Set("pwdLastSet", DateTime.UtcNow.ToFileTimeUtc().ToString(CultureInfo.InvariantCulture));
            entry.Set("badPwdCount", "0");
            Touch(entry);
        }

        public bool SameValue(string name, object a, object b)
        {
            if (a is byte[] x && b is byte[] y) return x.SequenceEqual(y);
            if (a is string s && b is string t) return IsDnSyntax(name) ? SameDN(s, t) : string.Equals(s, t, StringComparison.OrdinalIgnoreCase);
            return false;
        }

        /// <summary>Moves and/or renames an object with its subtree; the DN-valued attributes that point into it follow.</summary>
        public Entry Move(Entry entry, string newParentDN, string newRdn)
        {
            var parent = Require(newParentDN ?? ParentDN(entry.DN), false);
            string rdn = newRdn ?? SplitDN(entry.DN)[0];
            if (!rdn.Contains('=')) rdn = RdnType(SplitDN(entry.DN)[0]) + "=" + rdn;
            string newDN = RdnType(rdn) + "=" + RdnValue(rdn) + "," + parent.DN;
            if (IsUnder(newDN, entry.DN, false)) throw DirectoryError.Unwilling("An object cannot move below itself.");
            var existing = Find(newDN);
            if (existing != null && existing != entry) throw DirectoryError.Exists(newDN);
            Rebase(entry.DN, newDN);
            entry.Set(Naming(rdn), RdnValue(rdn));
            entry.Set("name", RdnValue(rdn));
            Inherit(entry);
            Touch(entry);
            return entry;
        }

        private static string Rebased(string dn, string oldDN, string newDN)
        {
            var rdns = SplitDN(dn);
            return string.Join(",", rdns.Take(rdns.Count - SplitDN(oldDN).Count).Append(newDN));
        }

        private void Rebase(string oldDN, string newDN)
        {
            var moved = _entries.Where(e => IsUnder(e.DN, oldDN, true)).ToList();
            foreach (var e in moved)
            {
                _byKey.Remove(Key(e.DN));
                e.DN = Rebased(e.DN, oldDN, newDN);
                e.Set("distinguishedName", e.DN);
                _byKey[Key(e.DN)] = e;
            }
            foreach (var e in _entries)
                foreach (var attr in e.Attributes.Where(a => IsDnSyntax(a.Key) && !a.Key.Equals("distinguishedName", StringComparison.OrdinalIgnoreCase)).ToList())
                    for (int i = 0; i < attr.Value.Count; i++)
                        if (attr.Value[i] is string v && IsUnder(v, oldDN, true))
                            attr.Value[i] = Rebased(v, oldDN, newDN);
        }

        /// <summary>Deletes an object (with tree, its subtree): each becomes a tombstone in the deleted-objects container,
        /// keeping its attributes, with isDeleted, lastKnownParent and an RDN that names its GUID; the links to it go.</summary>
        public void Delete(Entry entry, bool tree)
        {
            var subtree = _entries.Where(e => IsUnder(e.DN, entry.DN, false) && !e.IsDeleted).ToList();
            if (subtree.Count > 0 && !tree) throw DirectoryError.NotLeaf(entry.DN);
            if (entry.IsDeleted) { Purge(entry); return; }
            // Each tombstone keeps every attribute, as a DC does with the Active Directory Recycle
            // Bin enabled; without it a DC strips all but a few attributes from a tombstone.
            foreach (var e in subtree.OrderByDescending(e => SplitDN(e.DN).Count).Append(entry))
            {
                string parent = ParentDN(e.DN);
                string rdn = SplitDN(e.DN)[0];
                var guid = new Guid((byte[])e.Get("objectGUID")[0]);
                // Every tombstone goes to the domain's Deleted Objects container, even for objects
                // of the configuration partition, which a DC moves to the deleted-objects
                // container of their own naming context.
                string newDN = RdnType(rdn) + "=" + RdnValue(rdn) + "\\0ADEL:" + guid + "," + DeletedObjectsDN;
                foreach (var child in _entries.Where(c => c.IsDeleted && SameDN(c.First("lastKnownParent") ?? "", e.DN))) child.Set("lastKnownParent", newDN);
                // Links to a deleted object are removed outright, so Restore brings none back,
                // where a DC with the Recycle Bin only deactivates them and restores them with the
                // object.
                Unlink(e.DN);
                _byKey.Remove(Key(e.DN));
                e.DN = newDN;
                e.Set("distinguishedName", newDN);
                e.Set("name", RdnValue(rdn) + "\nDEL:" + guid);
                _byKey[Key(newDN)] = e;
                e.Set("isDeleted", "TRUE");
                e.Set("lastKnownParent", parent);
                Touch(e);
            }
        }

        /// <summary>Removes a tombstone for good.</summary>
        public void Purge(Entry entry)
        {
            _byKey.Remove(Key(entry.DN));
            _entries.Remove(entry);
        }

        private void Unlink(string dn)
        {
            foreach (var e in _entries)
                foreach (var attr in e.Attributes.Where(a => IsLinked(a.Key)).ToList())
                    attr.Value.RemoveAll(v => v is string s && SameDN(s, dn));
        }

        /// <summary>Brings a tombstone back under the DN given, as the object it was.</summary>
        public Entry Restore(Entry entry, string newDN)
        {
            if (!entry.IsDeleted) throw DirectoryError.Unwilling("The object is not deleted. (" + entry.DN + ")");
            Require(ParentDN(newDN), false);
            if (Find(newDN) != null) throw DirectoryError.Exists(newDN);
            entry.Attributes.Remove("isDeleted");
            string rdn = SplitDN(newDN)[0];
            Rebase(entry.DN, NormalizeDN(newDN));
            entry.Set(Naming(rdn), RdnValue(rdn));
            entry.Set("name", RdnValue(rdn));
            Touch(entry);
            return entry;
        }
    }
}
