// Stand-in for the domain controller's schema and constructed attributes: syntaxes, class chains, back-links (memberOf…), the values ADSI and DirectorySearcher hand out.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Interop.ActiveDs;

namespace SybeTix.Stubs.Directory
{
    public partial class DirectoryStore
    {
        private Dictionary<string, Entry> _attributeSchema;
        private Dictionary<string, Entry> _classSchema;
        private Dictionary<string, string> _forwardLinks;

        private void LoadSchema()
        {
            if (_attributeSchema != null) return;
            var attributes = new Dictionary<string, Entry>(StringComparer.OrdinalIgnoreCase);
            var classes = new Dictionary<string, Entry>(StringComparer.OrdinalIgnoreCase);
            lock (DirectoryServer.Sync)
                foreach (var e in _entries.Where(e => IsUnder(e.DN, SchemaDN, false)))
                {
                    string name = e.First("lDAPDisplayName");
                    if (name == null) continue;
                    if (e.Is("attributeSchema")) attributes[name] = e;
                    else if (e.Is("classSchema")) classes[name] = e;
                }
            // A back-link has the odd link ID one above its forward link's.
            var byLinkId = attributes.Values.Where(a => a.First("linkID") != null).ToDictionary(a => int.Parse(a.First("linkID")), a => a.First("lDAPDisplayName"));
            _forwardLinks = byLinkId.Where(p => p.Key % 2 == 1 && byLinkId.ContainsKey(p.Key - 1)).ToDictionary(p => p.Value, p => byLinkId[p.Key - 1], StringComparer.OrdinalIgnoreCase);
            _classSchema = classes;
            _attributeSchema = attributes;
        }

        /// <summary>A change below the schema container reloads the schema.</summary>
        internal void SchemaChanged(string dn)
        {
            if (SchemaDN != null && IsUnder(dn, SchemaDN, false)) _attributeSchema = null;
        }

        public Entry AttributeSchema(string name)
        {
            LoadSchema();
            return name != null && _attributeSchema.TryGetValue(name, out var e) ? e : null;
        }

        public Entry ClassSchema(string name)
        {
            if (DomainDN == null) return null;
            LoadSchema();
            return name != null && _classSchema.TryGetValue(name, out var e) ? e : null;
        }

        /// <summary>A class with its superclasses, top first.</summary>
        public List<string> ClassChain(string cls)
        {
            var chain = new List<string>();
            for (string c = cls; c != null && !chain.Contains(c, StringComparer.OrdinalIgnoreCase); )
            {
                var schema = ClassSchema(c);
                chain.Insert(0, schema?.First("lDAPDisplayName") ?? c);
                string super = schema?.First("subClassOf");
                c = super == null || super.Equals(c, StringComparison.OrdinalIgnoreCase) ? null : super;
            }
            if (!chain[0].Equals("top", StringComparison.OrdinalIgnoreCase)) chain.Insert(0, "top");
            return chain;
        }

        /// <summary>The syntax name as IADsProperty.Syntax gives it, from attributeSyntax and oMSyntax.</summary>
        public string Syntax(string attribute)
        {
            var schema = AttributeSchema(Bare(attribute));
            if (schema == null) return "DirectoryString";
            string om = schema.First("oMSyntax");
            switch (schema.First("attributeSyntax"))
            {
                case "2.5.5.1": return "DN";
                case "2.5.5.2": return "OID";
                case "2.5.5.3": return "CaseExactString";
                case "2.5.5.4": return "CaseIgnoreString";
                case "2.5.5.5": return "IA5String";
                case "2.5.5.6": return "NumericString";
                case "2.5.5.7": return "DNWithBinary";
                case "2.5.5.8": return "Boolean";
                case "2.5.5.9": return om == "10" ? "Enumeration" : "Integer";
                case "2.5.5.10": return "OctetString";
                case "2.5.5.11": return om == "23" ? "UTCTime" : "GeneralizedTime";
                case "2.5.5.13": return "PresentationAddress";
                case "2.5.5.14": return "DNWithString";
                case "2.5.5.15": return "NTSecurityDescriptor";
                case "2.5.5.16": return "INTEGER8";
                case "2.5.5.17": return "Sid";
                default: return "DirectoryString";
            }
        }

        public static string Bare(string attribute)
        {
            int semicolon = attribute.IndexOf(';');
            return semicolon < 0 ? attribute : attribute.Substring(0, semicolon);
        }

        public bool IsKnown(string attribute) => AttributeSchema(Bare(attribute)) != null || Constructed.Contains(Bare(attribute));

        public bool IsDnSyntax(string attribute) => Syntax(attribute) == "DN";

        public bool IsSingleValued(string attribute) => AttributeSchema(Bare(attribute))?.First("isSingleValued") == "TRUE";

        public bool IsLinked(string attribute) => AttributeSchema(attribute)?.First("linkID") != null;

        /// <summary>The forward link whose back-link this attribute is (memberOf gives member), or null.</summary>
        private string ForwardLinkOf(string attribute)
        {
            LoadSchema();
            return _forwardLinks.TryGetValue(attribute, out string forward) ? forward : null;
        }

        private static readonly HashSet<string> Constructed = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "canonicalName", "createTimeStamp", "modifyTimeStamp", "primaryGroupToken", "msDS-User-Account-Control-Computed",
            "edsaMember", "edsaMemberOf", "edsaMemberIndirect", "edsaMemberOfIndirect", "edsaAccountIsDisabled",
            "edsaPasswordNeverExpires", "edsaAccountLockedOut", "edsvaParentCanonicalName", "allowedChildClassesEffective",
            "edsvaAccessTemplateDN", "edsvaSecObjectDN", "tokenGroups", "edsvaDomainDN", "edsvaNamingContextDN",
        };

        /// <summary>The attributes a read of all attributes gives: the stored ones and the back-links that have values.</summary>
        public IEnumerable<string> Names(Entry entry)
        {
            LoadSchema();
            var names = entry.Attributes.Where(a => a.Value.Count > 0).Select(a => a.Key).ToList();
            foreach (var back in _forwardLinks.Keys)
                if (Values(entry, back) != null) names.Add(back);
            return names;
        }

        /// <summary>The values of an attribute as on the wire, the constructed and back-linked ones included; null where none.</summary>
        public List<object> Values(Entry entry, string attribute)
        {
            string name = Bare(attribute);
            var stored = entry.Get(name);
            if (stored != null) return stored;
            string forward = ForwardLinkOf(name);
            if (forward != null)
            {
                var back = _entries.Where(e => !e.IsDeleted && e.Get(forward)?.Any(v => v is string s && SameDN(s, entry.DN)) == true).Select(e => (object)e.DN).ToList();
                return back.Count > 0 ? back : null;
            }
            long uac = long.Parse(entry.First("userAccountControl") ?? "0", CultureInfo.InvariantCulture);
            List<object> one(object v) => v == null ? null : new List<object> { v };
            switch (name.ToLowerInvariant())
            {
                case "canonicalname": return one(CanonicalName(entry.DN));
                case "edsvaparentcanonicalname": return one(CanonicalName(ParentDN(entry.DN)));
                case "edsvadomaindn": return IsUnder(entry.DN, DomainDN, true) ? one(DomainDN) : null;
                case "edsvanamingcontextdn": return one(new[] { SchemaDN, ConfigurationDN, DomainDN }.FirstOrDefault(nc => IsUnder(entry.DN, nc, true)));
                case "createtimestamp": return one(entry.First("whenCreated"));
                case "modifytimestamp": return one(entry.First("whenChanged"));
                case "primarygrouptoken": return entry.Is("group") ? one(BitConverter.ToUInt32((byte[])entry.Get("objectSid")[0], ((byte[])entry.Get("objectSid")[0]).Length - 4).ToString(CultureInfo.InvariantCulture)) : null;
                // msDS-User-Account-Control-Computed here carries only the lockout bit (16),
                // worked out from lockoutTime and the domain's lockoutDuration. Active Directory
                // also sets the password-expired bit (0x800000) in this attribute once the
                // password has aged past the domain's maximum age, and this stub never does.
                case "msds-user-account-control-computed": return entry.Is("user") ? one(LockedOut(entry) ? "16" : "0") : null;
                case "edsamember": return Values(entry, "member");
                case "edsamemberof": return Values(entry, "memberOf");
                case "edsamemberindirect": return Indirect(entry, "member");
                case "edsamemberofindirect": return Indirect(entry, "memberOf");
                case "edsaaccountisdisabled": return entry.Is("user") ? one((uac & (long)ADS_USER_FLAG.ADS_UF_ACCOUNTDISABLE) != 0 ? "TRUE" : "FALSE") : null;
                case "edsapasswordneverexpires": return entry.Is("user") ? one((uac & (long)ADS_USER_FLAG.ADS_UF_DONT_EXPIRE_PASSWD) != 0 ? "TRUE" : "FALSE") : null;
                case "edsaaccountlockedout": return entry.Is("user") ? one(LockedOut(entry) ? "TRUE" : "FALSE") : null;
                case "edsva-msexch-applyemailaddresspolicy": return one(entry.Get("msExchPoliciesIncluded") != null ? "TRUE" : "FALSE");
                case string ts when ServiceRemoteDesktop.TryGetValue(ts, out var setting):
                    return entry.Is("user") && RemoteDesktop(entry.First("userParameters")).TryGetValue(setting.name, out string kept) ? one(setting.kind switch
                    {
                        'f' => kept == "1" ? "TRUE" : "FALSE",
                        'n' => kept == "1" ? "FALSE" : "TRUE",
                        'm' => (long.Parse(kept, CultureInfo.InvariantCulture) * 60000).ToString(CultureInfo.InvariantCulture),
                        _ => kept,
                    }) : null;
                case "edsvaaccesstemplatedn": return one(ByGuid(entry, "edsaAccessTemplateGUID"));
                case "edsvasecobjectdn": return one(ByGuid(entry, "edsaSecObjectGUID"));
                // Every class in the schema comes back for any entry, whatever its class or the
                // caller's rights. Active Directory lists only the classes that the caller may
                // create beneath this particular object.
                case "allowedchildclasseseffective": return _classSchema.Keys.Select(k => (object)k).ToList();
                // The stub computes tokenGroups on any read of a user or group. Active Directory
                // gives this constructed attribute only to a base-scope read of the object itself.
                case "tokengroups":
                    // The SIDs of every group the account is in, directly or in turn, and of its primary group.
                    if (!entry.Is("user") && !entry.Is("group")) return null;
                    var sids = (Closure(entry, "memberOf") ?? new List<object>()).Select(dn => Find((string)dn)?.Get("objectSid")?[0]).Where(sid => sid != null).ToList();
                    if (entry.First("primaryGroupID") is string rid && DomainSid != null) sids.Add(ParseSid(FormatSid(DomainSid) + "-" + rid));
                    return sids.Count > 0 ? sids : null;
            }
            return null;
        }

        /// <summary>A user's remote-desktop settings as ADSI keeps them in userParameters: here one "name=value" line each.</summary>
        internal static Dictionary<string, string> RemoteDesktop(string userParameters) => (userParameters ?? "").Split('\n', StringSplitOptions.RemoveEmptyEntries)
            .Select(line => line.Split('=', 2)).ToDictionary(p => p[0], p => p[1], StringComparer.OrdinalIgnoreCase);

        internal static string RemoteDesktopText(Dictionary<string, string> settings) => settings.Count == 0 ? null : string.Join("\n", settings.Select(p => p.Key + "=" + p.Value));

        /// <summary>The management service's edsaWTSUserConfig* attributes: the remote-desktop setting each is, and how the service shows
        /// it (s: as kept; f: a flag kept as 1/0; n: the flag's opposite; m: milliseconds of the minutes kept).</summary>
        internal static readonly Dictionary<string, (string name, char kind)> ServiceRemoteDesktop = new Dictionary<string, (string, char)>(StringComparer.OrdinalIgnoreCase)
        {
            ["edsaWTSUserConfigTerminalServerProfilePath"] = ("TerminalServicesProfilePath", 's'),
            ["edsaWTSUserConfigTerminalServerHomeDir"] = ("TerminalServicesHomeDirectory", 's'),
            ["edsaWTSUserConfigTerminalServerHomeDirDrive"] = ("TerminalServicesHomeDrive", 's'),
            ["edsaWTSUserConfigWorkingDirectory"] = ("TerminalServicesWorkDirectory", 's'),
            ["edsaWTSUserConfigInitialProgram"] = ("TerminalServicesInitialProgram", 's'),
            ["edsaWTSUserConfigDisallowLogonTerminalServer"] = ("AllowLogon", 'n'),
            ["edsaWTSUserConfigShadowingSettings"] = ("EnableRemoteControl", 's'),
            ["edsaWTSUserConfigTimeoutSettingsDisconnections"] = ("MaxDisconnectionTime", 'm'),
            ["edsaWTSUserConfigTimeoutSettingsConnections"] = ("MaxConnectionTime", 'm'),
            ["edsaWTSUserConfigTimeoutSettingsIdle"] = ("MaxIdleTime", 'm'),
            ["edsaWTSUserConfigReconnectSettings"] = ("ReconnectionAction", 'f'),
            ["edsaWTSUserConfigBrokenTimeoutSettings"] = ("BrokenConnectionAction", 'f'),
            ["edsaWTSUserConfigDeviceClientDrives"] = ("ConnectClientDrivesAtLogon", 'f'),
            ["edsaWTSUserConfigDeviceClientPrinters"] = ("ConnectClientPrintersAtLogon", 'f'),
            ["edsaWTSUserConfigDeviceDefaultPrinter"] = ("DefaultToMainPrinter", 'f'),
        };

        /// <summary>Locked out: a lockout time set and the domain's lockout duration (negative, or MinValue for ever) not yet past.</summary>
        private bool LockedOut(Entry entry)
        {
            long since = long.Parse(entry.First("lockoutTime") ?? "0", CultureInfo.InvariantCulture);
            long duration = long.Parse(Find(DomainDN)?.First("lockoutDuration") ?? "0", CultureInfo.InvariantCulture);
            return since > 0 && (duration == long.MinValue || DateTime.FromFileTimeUtc(since - duration) > DateTime.UtcNow);
        }

        /// <summary>The DN of the object whose GUID an attribute holds (an access template link's template and object).</summary>
        private string ByGuid(Entry entry, string attribute) =>
            entry.Get(attribute)?[0] is byte[] guid ? Find("<GUID=" + new Guid(guid) + ">")?.DN : null;

        /// <summary>The objects reached through a DN-valued attribute, directly and in turn (nested membership).</summary>
        public List<object> Closure(Entry entry, string attribute)
        {
            var seen = new List<Entry>();
            var queue = new Queue<Entry>(new[] { entry });
            while (queue.Count > 0)
                foreach (string dn in Values(queue.Dequeue(), attribute)?.Cast<string>() ?? Enumerable.Empty<string>())
                {
                    var next = Find(dn);
                    if (next != null && next != entry && !seen.Contains(next)) { seen.Add(next); queue.Enqueue(next); }
                }
            return seen.Count > 0 ? seen.Select(e => (object)e.DN).ToList() : null;
        }

        /// <summary>The nested memberships only: those reached through another group, not the direct ones.</summary>
        private List<object> Indirect(Entry entry, string attribute)
        {
            var direct = Values(entry, attribute) ?? new List<object>();
            var nested = Closure(entry, attribute)?.Where(v => !direct.Any(d => SameDN((string)d, (string)v))).ToList();
            return nested?.Count > 0 ? nested : null;
        }

        public string CanonicalName(string dn)
        {
            var rdns = SplitDN(dn);
            var dcs = rdns.Where(r => RdnType(r).Equals("DC", StringComparison.OrdinalIgnoreCase)).Select(RdnValue).ToList();
            var rest = rdns.Where(r => !RdnType(r).Equals("DC", StringComparison.OrdinalIgnoreCase)).Select(r => RdnValue(r).Replace("/", "\\/")).Reverse();
            return string.Join(".", dcs) + "/" + string.Join("/", rest);
        }

        // ---- typed values ----

        /// <summary>A wire value as ADSI gives it (Integer8 as IADsLargeInteger), or as DirectorySearcher gives it (Integer8 as long).</summary>
        public object Typed(string attribute, object wire, bool forSearcher)
        {
            if (!(wire is string s)) return wire;
            switch (Syntax(attribute))
            {
                case "Boolean": return string.Equals(s, "TRUE", StringComparison.OrdinalIgnoreCase);
                case "Integer":
                case "Enumeration": return int.Parse(s, CultureInfo.InvariantCulture);
                case "INTEGER8":
                    long l = long.Parse(s, CultureInfo.InvariantCulture);
                    return forSearcher ? l : new LargeIntegerClass { HighPart = (int)(l >> 32), LowPart = (int)(l & 0xFFFFFFFF) };
                case "GeneralizedTime":
                case "UTCTime": return ParseTime(s);
                default: return s;
            }
        }

        /// <summary>A value as a caller hands it to ADSI or LDAP, in its wire form for this attribute.</summary>
        public object Wire(string attribute, object value)
        {
            switch (value)
            {
                case null: return null;
                case byte[] b: return b;
                case bool b: return b ? "TRUE" : "FALSE";
                case DateTime t: return Time(t);
                case Guid g: return g.ToByteArray();
                case IADsLargeInteger li: return (((long)li.HighPart << 32) | (uint)li.LowPart).ToString(CultureInfo.InvariantCulture);
            }
            string s = value is IFormattable f ? f.ToString(null, CultureInfo.InvariantCulture) : value.ToString();
            switch (Syntax(attribute))
            {
                case "Boolean": return s == "0" ? "FALSE" : s == "1" || s == "-1" ? "TRUE" : s.ToUpperInvariant();
                case "Sid": return s.StartsWith("S-", StringComparison.OrdinalIgnoreCase) ? ParseSid(s) : s;
                case "OctetString" when attribute.Equals("objectGUID", StringComparison.OrdinalIgnoreCase) && Guid.TryParse(s, out var guid): return guid.ToByteArray();
                default: return s;
            }
        }
    }
}
