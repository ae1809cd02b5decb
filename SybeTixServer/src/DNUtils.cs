using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SybeTixServer
{
	/// <summary>
	/// Distinguished-name strings ("CN=John Smith,OU=Sales,DC=corp,DC=com"): their parts, their
	/// canonical form ("corp.com/Sales/John Smith") and their comparison. Commas and equal signs
	/// escaped with a backslash, or inside quotes, belong to the value.
	/// </summary>
	public static class DNUtils
	{
		/// <summary>The first component, as written: "CN=John Smith".</summary>
		public static string GetRdn(string dn)
		{
			List<string> parts = SplitComponents(dn);
			return parts.Count == 0 ? string.Empty : parts[0];
		}

		/// <summary>The DN of the parent: everything after the first component; empty for a top-level name.</summary>
		public static string GetParentDN(string dn)
		{
			List<string> parts = SplitComponents(dn);
			return parts.Count < 2 ? string.Empty : string.Join(",", parts.GetRange(1, parts.Count - 1));
		}

		/// <summary>The unescaped value of the first component: "John Smith".</summary>
		public static string GetChildName(string dn)
		{
			string container, rdnValue, rdnType;
			SplitDN(dn, out container, out rdnValue, out rdnType);
			return rdnValue;
		}

		/// <summary>Splits a DN into its parent DN, the unescaped value of its first component and that component's type ("CN").</summary>
		public static void SplitDN(string dn, out string parentDN, out string rdnValue, out string rdnType)
		{
			string rdn = GetRdn(dn);
			int equal = IndexOfUnescaped(rdn, '=');
			if (equal < 0)
			{
				rdnType = string.Empty;
				rdnValue = Unescape(rdn);
			}
			else
			{
				rdnType = rdn.Substring(0, equal).Trim();
				rdnValue = Unescape(rdn.Substring(equal + 1).Trim());
			}
			parentDN = GetParentDN(dn);
		}

		/// <summary>The naming context of a DN: its trailing run of DC= components ("DC=corp,DC=com").</summary>
		public static string GetADNamingContext(string dn)
		{
			List<string> parts = SplitComponents(dn);
			int first = parts.Count;
			while (first > 0 && IsDomainComponent(parts[first - 1]))
				first--;
			return string.Join(",", parts.GetRange(first, parts.Count - first));
		}

		/// <summary>
		/// The canonical name: the DNS name of the domain, then the other components from the top
		/// down, separated by '/' ("corp.com/Sales/John Smith"); a domain alone gives "corp.com/".
		/// </summary>
		public static string GetCanonicalName(string dn)
		{
			List<string> parts = SplitComponents(dn);
			int first = parts.Count;
			while (first > 0 && IsDomainComponent(parts[first - 1]))
				first--;
			List<string> labels = new List<string>();
			for (int i = first; i < parts.Count; i++)
				labels.Add(ValueOf(parts[i]));
			StringBuilder result = new StringBuilder(string.Join(".", labels));
			if (first == 0)
				return result.Append('/').ToString();
			for (int i = first - 1; i >= 0; i--)
				result.Append('/').Append(ValueOf(parts[i]).Replace("/", "\\/"));
			return result.ToString();
		}

		/// <summary>Two DNs name the same object when their components match, ignoring case and the spaces around separators.</summary>
		public static bool EqualDN(string dn1, string dn2)
		{
			if (dn1 == null || dn2 == null)
				return dn1 == dn2;
			return string.Equals(Normalize(dn1), Normalize(dn2), StringComparison.OrdinalIgnoreCase);
		}

		private static string Normalize(string dn)
		{
			List<string> parts = SplitComponents(dn);
			for (int i = 0; i < parts.Count; i++)
			{
				int equal = IndexOfUnescaped(parts[i], '=');
				if (equal >= 0)
					parts[i] = parts[i].Substring(0, equal).Trim() + "=" + Unescape(parts[i].Substring(equal + 1).Trim());
			}
			return string.Join(",", parts);
		}

		private static bool IsDomainComponent(string rdn)
		{
			return rdn.StartsWith("DC=", StringComparison.OrdinalIgnoreCase);
		}

		private static string ValueOf(string rdn)
		{
			int equal = IndexOfUnescaped(rdn, '=');
			return Unescape(equal < 0 ? rdn : rdn.Substring(equal + 1).Trim());
		}

		private static List<string> SplitComponents(string dn)
		{
			List<string> parts = new List<string>();
			if (string.IsNullOrEmpty(dn))
				return parts;
			int start = 0;
			bool quoted = false;
			for (int i = 0; i < dn.Length; i++)
			{
				char c = dn[i];
				if (c == '\\')
					i++;
				else if (c == '"')
					quoted = !quoted;
				else if ((c == ',' || c == ';') && !quoted)
				{
					parts.Add(dn.Substring(start, i - start).Trim());
					start = i + 1;
				}
			}
			parts.Add(dn.Substring(start).Trim());
			return parts;
		}

		private static int IndexOfUnescaped(string text, char wanted)
		{
			for (int i = 0; i < text.Length; i++)
			{
				if (text[i] == '\\')
					i++;
				else if (text[i] == wanted)
					return i;
			}
			return -1;
		}

		/// <summary>Removes the quotes and backslash escapes of an attribute value ("\,", "\2C").</summary>
		private static string Unescape(string value)
		{
			if (value.Length >= 2 && value[0] == '"' && value[value.Length - 1] == '"')
				value = value.Substring(1, value.Length - 2);
			if (value.IndexOf('\\') < 0)
				return value;
			List<byte> bytes = new List<byte>();
			for (int i = 0; i < value.Length; i++)
			{
				if (value[i] == '\\' && i + 1 < value.Length)
				{
					byte hex;
					if (i + 2 < value.Length && byte.TryParse(value.Substring(i + 1, 2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out hex))
					{
						bytes.Add(hex);
						i += 2;
						continue;
					}
					i++;
				}
				bytes.AddRange(Encoding.UTF8.GetBytes(value[i].ToString()));
			}
			return Encoding.UTF8.GetString(bytes.ToArray());
		}
	}
}
