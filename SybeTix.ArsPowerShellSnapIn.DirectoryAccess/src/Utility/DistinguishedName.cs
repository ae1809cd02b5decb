using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace SybeTix.ArsPowerShellSnapIn.Utility
{
    /// <summary>
    /// A distinguished name in LDAP string form (RFC 4514): its RDNs, parent, name, naming property,
    /// domain and canonical name. ToString gives the text as it was given.
    /// </summary>
    public class DistinguishedName
    {
        private readonly string _dn;
        private readonly List<string> _rdns;

        public DistinguishedName(string dn)
        {
            _dn = dn ?? string.Empty;
            _rdns = Split(_dn, ',');
        }

        /// <summary>The first RDN as it stands in the DN, escapes kept, e.g. "CN=Smith\, John".</summary>
        public string RDN
        {
            get { return _rdns.Count > 0 ? _rdns[0] : string.Empty; }
        }

        /// <summary>The DN without its first RDN; empty for a DN of one RDN.</summary>
        public string ParentDN
        {
            get { return string.Join(",", _rdns.Skip(1)); }
        }

        /// <summary>The unescaped value of the first RDN (of its first attribute where the RDN is multi-valued).</summary>
        public string Name
        {
            get { return ValueOf(FirstAva(RDN)); }
        }

        /// <summary>The attribute type of the first RDN, e.g. "CN" or "OU".</summary>
        public string NamingProperty
        {
            get { return TypeOf(FirstAva(RDN)); }
        }

        /// <summary>The trailing DC= components, e.g. "DC=corp,DC=local"; empty when there are none.</summary>
        public string DomainDN
        {
            get { return string.Join(",", _rdns.Skip(DomainStart())); }
        }

        /// <summary>
        /// The canonical name: the domain's DNS name, then the other RDN values from the top down, each after a
        /// slash ("/" in a value is written "\/"). "CN=John,OU=Sales,DC=corp,DC=local" gives
        /// "corp.local/Sales/John"; a domain's own DN gives "corp.local/".
        /// </summary>
        public string CanonicalName
        {
            get
            {
                int domainStart = DomainStart();
                var result = new StringBuilder(string.Join(".", _rdns.Skip(domainStart).Select(rdn => ValueOf(FirstAva(rdn)))));
                for (int i = domainStart - 1; i >= 0; i--)
                {
                    if (result.Length > 0 || i < domainStart - 1)
                        result.Append('/');
                    result.Append(ValueOf(FirstAva(_rdns[i])).Replace("/", "\\/"));
                }
                if (domainStart == 0 && _rdns.Count > 0)
                    result.Append('/');
                return result.ToString();
            }
        }

        public override string ToString()
        {
            return _dn;
        }

        /// <summary>An RDN "property=value" with the value escaped, e.g. ("CN", "Smith, John") gives "CN=Smith\, John".</summary>
        public static DistinguishedName CreateRDN(string namingProperty, string value)
        {
            return new DistinguishedName(namingProperty + "=" + EscapeValue(value));
        }

        /// <summary>The first RDN of a DN, escapes kept.</summary>
        public static string GetRdn(string dn)
        {
            return new DistinguishedName(dn).RDN;
        }

        /// <summary>The unescaped value of a DN's first RDN.</summary>
        public static string GetName(string dn)
        {
            return new DistinguishedName(dn).Name;
        }

        /// <summary>The DN of a domain from its DNS name: "corp.local" gives "DC=corp,DC=local".</summary>
        public static DistinguishedName FromDomainDNS(string domainDns)
        {
            var labels = domainDns.TrimEnd('.', '/').Split('.');
            return new DistinguishedName(string.Join(",", labels.Select(label => "DC=" + EscapeValue(label))));
        }

        /// <summary>Escapes an attribute value for a DN as RFC 4514 asks (and '=' and control characters as AD does).</summary>
        private static string EscapeValue(string value)
        {
            var result = new StringBuilder();
            for (int i = 0; i < value.Length; i++)
            {
                char c = value[i];
                if (c < ' ')
                    result.Append('\\').Append(((int)c).ToString("X2", CultureInfo.InvariantCulture));
                else if ("\\,+\"<>;=".IndexOf(c) >= 0
                    || (i == 0 && (c == ' ' || c == '#'))
                    || (i == value.Length - 1 && c == ' '))
                    result.Append('\\').Append(c);
                else
                    result.Append(c);
            }
            return result.ToString();
        }

        /// <summary>
        /// Splits at each separator outside quotes and not escaped; parts are trimmed of the blanks around them
        /// (an escaped trailing blank stays).
        /// </summary>
        private static List<string> Split(string text, char separator)
        {
            var parts = new List<string>();
            if (text.Trim().Length == 0)
                return parts;
            int start = 0;
            bool quoted = false;
            for (int i = 0; i <= text.Length; i++)
            {
                if (i < text.Length)
                {
                    char c = text[i];
                    if (c == '\\' && i + 1 < text.Length) { i++; continue; }
                    if (c == '"') quoted = !quoted;
                    if (quoted || c != separator) continue;
                }
                parts.Add(TrimPart(text.Substring(start, i - start)));
                start = i + 1;
            }
            return parts;
        }

        private static string TrimPart(string part)
        {
            string trimmed = part.Trim();
            int backslashes = trimmed.Length - trimmed.TrimEnd('\\').Length;
            return backslashes % 2 == 1 && trimmed.Length < part.TrimStart().Length ? trimmed + " " : trimmed;
        }

        private static string FirstAva(string rdn)
        {
            var avas = Split(rdn, '+');
            return avas.Count > 0 ? avas[0] : string.Empty;
        }

        private static string TypeOf(string ava)
        {
            int eq = ava.IndexOf('=');
            return eq < 0 ? string.Empty : ava.Substring(0, eq).Trim();
        }

        /// <summary>The value of "type=value" with its escapes (\c and \hh, runs of the latter as UTF-8) and quotes undone.</summary>
        private static string ValueOf(string ava)
        {
            int eq = ava.IndexOf('=');
            string value = eq < 0 ? ava : ava.Substring(eq + 1).Trim();
            var result = new StringBuilder();
            var bytes = new List<byte>();
            for (int i = 0; i < value.Length; i++)
            {
                char c = value[i];
                if (c == '\\' && i + 2 < value.Length && IsHex(value[i + 1]) && IsHex(value[i + 2]))
                {
                    bytes.Add(byte.Parse(value.Substring(i + 1, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture));
                    i += 2;
                    continue;
                }
                result.Append(Encoding.UTF8.GetString(bytes.ToArray()));
                bytes.Clear();
                if (c == '"')
                    continue;
                if (c == '\\' && i + 1 < value.Length)
                    c = value[++i];
                result.Append(c);
            }
            return result.Append(Encoding.UTF8.GetString(bytes.ToArray())).ToString();
        }

        private static bool IsHex(char c)
        {
            return Uri.IsHexDigit(c);
        }

        /// <summary>The index of the first RDN of the trailing run of DC= components (the count of RDNs when there is none).</summary>
        private int DomainStart()
        {
            int start = _rdns.Count;
            while (start > 0 && string.Equals(TypeOf(FirstAva(_rdns[start - 1])), "DC", StringComparison.OrdinalIgnoreCase))
                start--;
            return start;
        }
    }
}
