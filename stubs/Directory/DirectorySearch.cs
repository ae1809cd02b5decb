// Stand-in for the domain controller's search: LDAP filters (presence, equality, substrings, ranges, and/or/not, ANR, the bitwise and in-chain matching rules) over base, one-level and subtree scopes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace SybeTix.Stubs.Directory
{
    /// <summary>A parsed LDAP filter (RFC 4515 text form).</summary>
    public class Filter
    {
        public char Op;            // '&', '|', '!', '=', '~', '>', '<', '*' (present), 's' (substrings), ':' (extensible)
        public string Attribute;
        public string Value;       // still escaped
        public string Rule;        // the matching rule OID of an extensible match
        public List<Filter> Parts = new List<Filter>();

        public static Filter Parse(string text)
        {
            text = text.Trim();
            if (!text.StartsWith("(")) text = "(" + text + ")";
            int i = 0;
            var filter = Parse(text, ref i);
            if (i != text.Length) throw Invalid(text);
            return filter;
        }

        private static Exception Invalid(string text) => new DirectoryError(System.DirectoryServices.Protocols.ResultCode.ProtocolError, unchecked((int)0x80005008), "The search filter is invalid: " + text);

        private static Filter Parse(string s, ref int i)
        {
            if (i >= s.Length || s[i] != '(') throw Invalid(s);
            i++;
            while (i < s.Length && s[i] == ' ') i++;
            var f = new Filter();
            if (s[i] == '&' || s[i] == '|' || s[i] == '!')
            {
                f.Op = s[i++];
                while (i < s.Length && s[i] == ' ') i++;
                while (i < s.Length && s[i] == '(') { f.Parts.Add(Parse(s, ref i)); while (i < s.Length && s[i] == ' ') i++; }
            }
            else
            {
                int start = i;
                while (i < s.Length && s[i] != ')')
                {
                    if (s[i] == '\\') i++;
                    i++;
                }
                string item = s.Substring(start, i - start);
                int eq = item.IndexOf('=');
                if (eq <= 0) throw Invalid(s);
                string left = item.Substring(0, eq);
                f.Value = item.Substring(eq + 1);
                char before = left[left.Length - 1];
                if (before == '~' || before == '>' || before == '<') { f.Op = before; left = left.Substring(0, left.Length - 1); }
                else if (before == ':')
                {
                    f.Op = ':';
                    string[] pieces = left.TrimEnd(':').Split(':');
                    f.Rule = pieces.Last();
                    left = pieces[0];
                }
                else if (f.Value == "*") f.Op = '*';
                else if (f.Value.Contains('*')) f.Op = 's';
                else f.Op = '=';
                f.Attribute = left.Trim();
            }
            if (i >= s.Length || s[i] != ')') throw Invalid(s);
            i++;
            return f;
        }

        /// <summary>Undoes the \XX escapes into bytes.</summary>
        public static byte[] UnescapeBytes(string value)
        {
            var bytes = new List<byte>();
            for (int i = 0; i < value.Length; i++)
            {
                if (value[i] == '\\' && IsHex(value, i + 1)) { bytes.Add(byte.Parse(value.Substring(i + 1, 2), NumberStyles.HexNumber)); i += 2; }
                else if (value[i] == '\\' && i + 1 < value.Length && value[i + 1] == '\\') { bytes.Add((byte)'\\'); i++; }   // ADSI's doubled backslash
                else bytes.AddRange(Encoding.UTF8.GetBytes(value[i].ToString()));
            }
            return bytes.ToArray();
        }

        private static bool IsHex(string s, int at) => at + 1 < s.Length && Uri.IsHexDigit(s[at]) && Uri.IsHexDigit(s[at + 1]);

        public static string Unescape(string value) => Encoding.UTF8.GetString(UnescapeBytes(value));
    }

    public partial class DirectoryStore
    {
        /// <summary>
        /// A fixed list of attributes for ambiguous name resolution, where a DC takes its ANR set
        /// from the attributes whose schema searchFlags mark them for ANR, so a schema change
        /// neither widens nor narrows this search.
        /// </summary>
        private static readonly string[] AnrAttributes = { "displayName", "givenName", "sn", "sAMAccountName", "name", "mail", "legacyExchangeDN", "physicalDeliveryOfficeName", "proxyAddresses" };

        /// <summary>Entries under the base (0 base, 1 one level, 2 subtree) that match the filter; tombstones only with showDeleted.</summary>
        public List<Entry> Search(string baseDN, int scope, string filterText, bool showDeleted, int sizeLimit)
        {
            var root = Require(baseDN, showDeleted);
            var filter = Filter.Parse(string.IsNullOrWhiteSpace(filterText) ? "(objectClass=*)" : filterText);
            IEnumerable<Entry> candidates = scope == 0 ? new[] { root }
                : scope == 1 ? Children(root.DN)
                : _entries.Where(e => IsUnder(e.DN, root.DN, true) || (root.Is("edsDomainsCollection") && Domains.Any(d => IsUnder(e.DN, d.DN, true))));
            var found = candidates.Where(e => (showDeleted || !e.IsDeleted) && Matches(e, filter));
            // The list is cut at sizeLimit with no sign that more entries matched, where an LDAP
            // server ends such a search with the sizeLimitExceeded result.
            return (sizeLimit > 0 ? found.Take(sizeLimit) : found).ToList();
        }

        public bool Matches(Entry e, Filter f)
        {
            switch (f.Op)
            {
                case '&': return f.Parts.All(p => Matches(e, p));
                case '|': return f.Parts.Any(p => Matches(e, p));
                case '!': return !Matches(e, f.Parts[0]);
            }
            // A leading '=' is stripped and the rest is still matched as a prefix, where a DC
            // treats "anr==value" as a request for exact matches only.
            if (f.Attribute.Equals("anr", StringComparison.OrdinalIgnoreCase)) return MatchesAnr(e, Filter.Unescape(f.Value).TrimStart('='));
            if (f.Op == '*') return f.Attribute.Equals("objectClass", StringComparison.OrdinalIgnoreCase) || Values(e, f.Attribute) != null;
            var values = Values(e, f.Attribute);
            if (f.Op == ':' && f.Rule == "1.2.840.113556.1.4.1941")
            {
                string target = Filter.Unescape(f.Value);
                return (Closure(e, f.Attribute) ?? new List<object>()).Any(v => SameDN((string)v, target));
            }
            if (values == null) return false;
            string syntax = Syntax(f.Attribute);
            if (f.Attribute.Equals("objectCategory", StringComparison.OrdinalIgnoreCase) && !f.Value.Contains('='))
            {
                string category = ClassSchema(Filter.Unescape(f.Value))?.First("defaultObjectCategory");
                return values.Any(v => category != null ? SameDN((string)v, category) : string.Equals(RdnValue(SplitDN((string)v)[0]), Filter.Unescape(f.Value), StringComparison.OrdinalIgnoreCase));
            }
            switch (f.Op)
            {
                case 's': return values.Any(v => v is string s && MatchesSubstrings(s, f.Value));
                case ':':
                    if (!long.TryParse(Filter.Unescape(f.Value), NumberStyles.Integer, CultureInfo.InvariantCulture, out long mask)) return false;
                    return values.Any(v => long.TryParse(v as string, out long n) && (f.Rule == SybeTixServer.LdapFilterUtils.ldapMatchingRuleBitAND ? (n & mask) == mask : f.Rule == SybeTixServer.LdapFilterUtils.ldapMatchingRuleBitOR && (n & mask) != 0));
                case '>': return values.Any(v => Compare(syntax, v, f.Value) >= 0);
                case '<': return values.Any(v => Compare(syntax, v, f.Value) <= 0);
                default: return values.Any(v => Compare(syntax, v, f.Value) == 0);
            }
        }

        /// <summary>Compares a stored value with an escaped filter value under the attribute's syntax; int.MinValue where they can't be compared.</summary>
        private int Compare(string syntax, object stored, string filterValue)
        {
            if (stored is byte[] bytes)
            {
                string text = Filter.Unescape(filterValue);
                byte[] other = syntax == "Sid" && text.StartsWith("S-", StringComparison.OrdinalIgnoreCase) ? ParseSid(text)
                    : Guid.TryParse(text, out var g) && bytes.Length == 16 ? g.ToByteArray() : Filter.UnescapeBytes(filterValue);
                return bytes.SequenceEqual(other) ? 0 : int.MinValue;
            }
            string s = (string)stored, value = Filter.Unescape(filterValue);
            switch (syntax)
            {
                case "Integer":
                case "Enumeration":
                case "INTEGER8":
                    return long.TryParse(s, out long a) && long.TryParse(value, out long b) ? a.CompareTo(b) : int.MinValue;
                case "DN": return SameDN(s, value) ? 0 : string.Compare(Key(s), Key(value), StringComparison.Ordinal);
                case "GeneralizedTime":
                case "UTCTime": return string.Compare(s.Substring(0, Math.Min(14, s.Length)), value.Substring(0, Math.Min(14, value.Length)), StringComparison.Ordinal);
                default: return string.Compare(s, value, StringComparison.OrdinalIgnoreCase);
            }
        }

        private static bool MatchesSubstrings(string s, string pattern)
        {
            string[] pieces = pattern.Split('*').Select(Filter.Unescape).ToArray();
            int at = 0;
            for (int i = 0; i < pieces.Length; i++)
            {
                string piece = pieces[i];
                if (piece.Length == 0) continue;
                if (i == 0)
                {
                    if (!s.StartsWith(piece, StringComparison.OrdinalIgnoreCase)) return false;
                    at = piece.Length;
                }
                else if (i == pieces.Length - 1)
                    return s.Length - piece.Length >= at && s.EndsWith(piece, StringComparison.OrdinalIgnoreCase);
                else
                {
                    int found = s.IndexOf(piece, at, StringComparison.OrdinalIgnoreCase);
                    if (found < 0) return false;
                    at = found + piece.Length;
                }
            }
            return true;
        }

        /// <summary>Ambiguous name resolution: a prefix of one of the naming attributes, or "first last" / "last first" on givenName and sn.</summary>
        private bool MatchesAnr(Entry e, string text)
        {
            bool prefix(string attribute, string value) => Values(e, attribute)?.Any(v => v is string s && s.StartsWith(value, StringComparison.OrdinalIgnoreCase)) == true;
            if (AnrAttributes.Any(a => prefix(a, text))) return true;
            string[] words = text.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            return words.Length == 2 && ((prefix("givenName", words[0]) && prefix("sn", words[1])) || (prefix("sn", words[0]) && prefix("givenName", words[1])));
        }
    }
}
