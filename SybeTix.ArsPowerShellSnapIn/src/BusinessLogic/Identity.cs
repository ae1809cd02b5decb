/*
 * Parses an identity string into its value and the name formats it may be in. An explicit prefix
 * such as dn= or sid= fixes a single format and is stripped from the value. Otherwise the string
 * is tested against each format, and every match is kept in a fixed order that IdentityResolver
 * follows during lookup. A null input, or one that matches nothing, leaves PossibleFormats null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
    /// <summary>
    /// Identifies an Active Directory object.
    /// </summary>
    public class Identity : IObjectIdentity
    {
        private readonly string _value;
        private readonly NameFormat[] _formats;

        public Identity(string identity)
        {
            if (identity == null)
                return;

            _value = identity;
            // Example: 'dn=CN=Bob,DC=x' yields DistinguishedName with the value 'CN=Bob,DC=x'.
            // 'CN=Bob,DC=x' has the prefix 'cn', which is not recognised, so the value stays
            // whole.
            NameFormat format = FormatFromPrefix(ref _value);
            // The untouched input goes to the analysis. It equals _value here, because the prefix
            // is removed only when it is recognised.
            _formats = (format != NameFormat.Unknown) ? new[] { format } : FormatFromAnalysis(identity);
        }

        public string Value
        {
            get { return _value; }
        }

        public NameFormat[] PossibleFormats
        {
            get { return _formats; }
        }

        private static NameFormat FormatFromPrefix(ref string identity)
        {
            var regex = new Regex("=");
            // Splitting into at most two parts keeps any later '=' inside the value. With no '='
            // there is only one part, so there is no prefix.
            var arr = regex.Split(identity, 2);
            if (arr.Length != 2)
                return NameFormat.Unknown;

            // The prefix is trimmed and lower-cased, but the text after '=' is kept exactly,
            // spaces included.
            string prefix = arr[0].ToLower().Trim();
            NameFormat format;
            switch (prefix)
            {
                case "upn":
                    format = NameFormat.UserPrincipalName;
                    break;
                case "dn":
                    format = NameFormat.DistinguishedName;
                    break;
                case "sid":
                    format = NameFormat.Sid;
                    break;
                case "guid":
                    format = NameFormat.Guid;
                    break;
                case "account":
                    format = NameFormat.AccountName;
                    break;
                case "canonical":
                    format = NameFormat.CanonicalName;
                    break;
                case "anr":
                    format = NameFormat.Anr;
                    break;
                default:
                    format = NameFormat.Unknown;
                    break;
            }

            if (format != NameFormat.Unknown)
                identity = arr[1];

            return format;
        }

        #region analisys

        private static bool IsCanonicalName(string identity)
        {
            return identity.Contains("/");
        }

        private static bool IsDistinguishedName(string identity)
        {
            // The pattern is not anchored, so one attribute=value pair anywhere in the string is
            // enough, e.g. 'uid=bob' inside longer text.
            var regex = new Regex(@"((cn|dc|ou|o|street|l|st|c|uid)=[\w\s-]+,)*((cn|dc|ou|o|street|l|st|c|uid)=[\w\s-]+)", RegexOptions.CultureInvariant | RegexOptions.Singleline | RegexOptions.IgnoreCase);
            return regex.IsMatch(identity);
        }

        private static bool IsAccountName(string identity)
        {
            return identity.Contains(@"\");
        }

        private static bool IsUserPrincipalName(string identity)
        {
            return identity.Contains("@");
        }

        private static bool IsSid(string identity)
        {
            // The SecurityIdentifier is built only to see whether the string parses; any exception
            // means the string is not a SID.
            try
            {
                var sid = new System.Security.Principal.SecurityIdentifier(identity);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static bool IsGuid(string identity)
        {
            try
            {
                var guid = new Guid(identity);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The tests are independent, so one string can get several formats. For example, 'ou=a/b'
        /// is both DistinguishedName and CanonicalName. Anr is never inferred and is reached only
        /// through its prefix.
        /// </summary>
        private static NameFormat[] FormatFromAnalysis(string identity)
        {
            var formats = new List<NameFormat>();
            if (IsDistinguishedName(identity))
            {
                formats.Add(NameFormat.DistinguishedName);
            }
            if (IsCanonicalName(identity))
            {
                formats.Add(NameFormat.CanonicalName);
            }
            if (IsAccountName(identity))
            {
                formats.Add(NameFormat.AccountName);
            }
            if (IsUserPrincipalName(identity))
            {
                formats.Add(NameFormat.UserPrincipalName);
            }
            if (IsGuid(identity))
            {
                formats.Add(NameFormat.Guid);
            }
            if (IsSid(identity))
            {
                formats.Add(NameFormat.Sid);
            }

            // Returning null rather than an empty array sends the resolver straight to its
            // unknown-format lookup.
            if (formats.Count == 0)
                return null;

            var arrayFormats = new NameFormat[formats.Count];
            formats.CopyTo(arrayFormats, 0);
            return arrayFormats;
        }

        #endregion
    }
}
