using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Security.Principal;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
    /// <summary>
    /// Represents an identity for Active Directory object.
    /// </summary>
    public class Identity : IObjectIdentity
    {
        private readonly string _value;
        private readonly NameFormat[] _formats;

        /// <summary>
        /// Creates a new identity for Active Directory object described by the specified name.
        /// </summary>
        /// <param name="identity">
        /// The object name by which the object is known in Active Directory.
        /// </param>
        /// <remarks>
        /// <para>
        ///   The parameter accepts the following name forms: 
        /// <list type="bullet">
        ///   <item>The relative distinguished name of an object.</item>
        ///   <item>The sAMAccountName of an object.</item>
        ///   <item>The user principal name (UPN) of an object.</item>
        ///   <item>The globally unique identifier (GUID) of an object.</item>
        ///   <item>The security identifier (SID) of an object.</item>
        /// </list> 
        /// </para>
        /// <para>
        ///   If the name is prefixed with a prefix, such as "upn=" or "guid=",
        ///   the name is assumed to be of the particular form. 
        /// </para>
        /// <para>
        /// Otherwise, if no prefix is specified, the name is analyzed: If the name is a valid UPN,
        /// the name is assumed to be a UPN, if the name is a valid GUID,
        /// the name is assumed to be a GUID, and so on.
        /// </para>
        /// <para>
        ///   If prefixing to the name is omitted, and the name cannot be correlated
        ///   with a particular form of the name, the name is interpreted as being in all
        ///   name forms which are possible according to the analysis of the name.
        /// </para>
        /// </remarks>
        public Identity(string identity)
        {
            // A null name leaves both Value and PossibleFormats null.
            if (identity == null)
                return;
            _value = identity;

            // Check if the name is prefixed with an indication of the name form
            var format = FormatFromPrefix(ref _value);
            // A recognized prefix pins a single format and strips the prefix from Value; otherwise
            // Value keeps the full input and the name is analyzed.
            if (format != NameFormat.Unknown)
            {
                _formats = new[] { format };
            }
            else
            {
                // No name form prefix: interpret as the name being possibly in more than one form
                _formats = FormatFromAnalysis(identity);
            }
        }

        /// <summary>
        /// Gets object identity value.
        /// </summary>
        public string Value
        {
            get { return _value; }
        }

        /// <summary>
        /// Gets list of possible object identity formats.
        /// </summary>
        public NameFormat[] PossibleFormats
        {
            get { return _formats; }
        }

        /// <summary>
        /// If the specified name contains a prefix specifying the name form, breaks the name
        /// into the prefix and the name.
        /// </summary>
        /// <param name="identity">
        /// The name of Active Directory object, with or without a name form prefix.
        /// Upon return, contains the name excluding the name form prefix, if any.
        /// </param>
        /// <returns>
        /// One of the NameFormat enumeration values specifying the name form
        /// implied by the prefix.
        /// </returns>
        private static NameFormat FormatFromPrefix(ref string identity)
        {
            Regex rx = new Regex("=");
            // Splits at the first "=" only: "dn=CN=A,OU=B" gives prefix "dn" and name "CN=A,OU=B".
            // A name without "=" has no prefix.
            string[] splitValue = rx.Split(identity, 2);
            if (splitValue.Length != 2)
                return NameFormat.Unknown;

            // Case and surrounding spaces are ignored, so " UPN =x" is read as "upn" with name
            // "x".
            string prefix = splitValue[0].ToLower().Trim();
            NameFormat format;

            // Determine the name form specified by the prefix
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
                // Anr is reachable only through this prefix; analysis never produces it.
                case "anr":
                    format = NameFormat.Anr;
                    break;
                // Unrecognized prefixes such as "cn" leave the name whole, so "CN=Smith,OU=Staff"
                // goes on to analysis.
                default:
                    format = NameFormat.Unknown;
                    break;
            }

            if (format != NameFormat.Unknown)
            {
                // The name is prefixed with a recognized name form prefix:
                // exclude the prefix from the name
                identity = splitValue[1];
            }

            return format;
        }

        /// <summary>
        /// This test, like the account and UPN tests, looks for a single character, so one name can
        /// pass several of them.
        /// </summary>
        private static bool IsCanonicalName(string identity)
        {
            return identity.Contains("/");
        }

        private static bool IsDistinguishedName(string identity)
        {
            // The pattern is not anchored, so any string containing one pair such as "CN=Smith"
            // matches; a pair's value may hold only word characters, spaces and hyphens.
            Regex regex = new Regex("((CN|DC|OU|O|STREET|L|ST|C|UID)=[\\w\\s-]+,)*" +
                                 "((CN|DC|OU|O|STREET|L|ST|C|UID)=[\\w\\s-]+)",
                                 RegexOptions.IgnoreCase | RegexOptions.Singleline | RegexOptions.CultureInvariant);
            return regex.IsMatch(identity);
        }

        private static bool IsAccountName(string identity)
        {
            return identity.Contains("\\");
        }

        private static bool IsUserPrincipalName(string identity)
        {
            return identity.Contains("@");
        }

        private static bool IsSid(string identity)
        {
            // A case-sensitive prefix check runs first; after it, a constructor exception means
            // the SID is invalid.
            if (!identity.StartsWith("S-"))
                return false;

            try
            {
                new SecurityIdentifier(identity);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static bool IsGuid(string identity)
        {
            // Any string the Guid constructor accepts counts, including the braced and hyphen-free
            // forms.
            try
            {
                new Guid(identity);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Interprets the specified object name using a logic which checks how the specified
        /// string is formatted.
        /// </summary>
        private static NameFormat[] FormatFromAnalysis(string identity)
        {
            // Formats are collected in a fixed order (DN, canonical, account, UPN, GUID, SID), and
            // the resolver tries them in that order. "a@b/c" yields canonical and UPN.
            List<NameFormat> formats = new List<NameFormat>();

            if (IsDistinguishedName(identity))
                formats.Add(NameFormat.DistinguishedName);

            if (IsCanonicalName(identity))
                formats.Add(NameFormat.CanonicalName);

            if (IsAccountName(identity))
                formats.Add(NameFormat.AccountName);

            if (IsUserPrincipalName(identity))
                formats.Add(NameFormat.UserPrincipalName);

            if (IsGuid(identity))
                formats.Add(NameFormat.Guid);

            if (IsSid(identity))
                formats.Add(NameFormat.Sid);

            // Null, not an empty array, signals no match; the resolver then goes straight to
            // LookupUnknown.
            if (formats.Count == 0)
                return null;

            NameFormat[] result = new NameFormat[formats.Count];
            formats.CopyTo(result, 0);
            return result;
        }
    }
}
