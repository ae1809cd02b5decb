using System;
using System.Text.RegularExpressions;
using System.Security.Principal;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.UI;

namespace SybeTix.ArsPowerShellSnapIn.Data
{
	/// <summary>
	/// Represents a reference to Directory object
	/// </summary>
    public class IdentityParameter : ICloneable, IIdentityParameter
    {
        /// <summary>
        /// Holds the identity after any type prefix is removed; _rawIdentity keeps the input as
        /// given.
        /// </summary>
        private string _identity;
        private readonly string _rawIdentity;
        private LegacyDirectoryObject _object;

        private NameFormat _format;

        private string _user;
        private string _domain;

        private readonly IObjectIdentity _id;
        private readonly IGenericDirectoryObject _genericObject;

        /// <summary>
        /// Recognizes the name format by looking for prefix
        /// </summary>
        /// <returns><c>true</c> if identity format is resolved; otherwise, <c>false</c>.</returns>
        private bool _RecognizeFormatByPrefix()
        {
            // The capturing group keeps the "=" in the result, so a split at the first "=" gives
            // three parts: prefix, "=", value.
            Regex r = new Regex("(=)");
            string[] parts = r.Split(_identity, 2);

            // No "=" means no prefix, for example a GUID or a plain account name.
            if (parts.Length != 3)
            {
                return false;
            }

            // Prefixes are matched regardless of case and surrounding spaces.
            string val = parts[0].ToLower().Trim();
            switch (val)
            {
                case "upn":
                    _format = NameFormat.UserPrincipalName;
                    break;
                case "dn":
                    _format = NameFormat.DistinguishedName;
                    break;
                case "sid":
                    _format = NameFormat.Sid;
                    break;
                case "guid":
                    _format = NameFormat.Guid;
                    break;
                case "account":
                    _format = NameFormat.AccountName;
                    break;
                case "canonical":
                    _format = NameFormat.CanonicalName;
                    break;
                case "anr":
                    _format = NameFormat.Anr;
                    break;
                // An unknown prefix such as "cn" in a distinguished name falls through to analysis
                // with _identity unchanged.
                default:
                    _format = NameFormat.Unknown;
                    break;
            }

            if (_format != NameFormat.Unknown)
            {
                _identity = parts[2];
            }

            return _format != NameFormat.Unknown;
        }

        /// <summary>
        /// Extracts user information
        /// </summary>
        private void _ExtractUserInfo()
        {
            string[] parts;

            switch (_format)
            {
                case NameFormat.UserPrincipalName:
                    // The captured "@" makes a single "@" give three parts; more than one "@"
                    // gives more parts and leaves user and domain unset.
                    parts = Regex.Split(_identity, "(@)");

                    if (parts.Length == 3)
                    {
                        _user = parts[0];
                        _domain = parts[2];
                    }

                    break;
                case NameFormat.AccountName:
                    // Both backslash and slash separate domain from user, as in DOMAIN\name or
                    // DOMAIN/name.
                    parts = Regex.Split(_identity, @"([\\/])");

                    if (parts.Length == 3)
                    {
                        _user = parts[2];
                        _domain = parts[0];
                    }
                    break;
            }
        }

        /// <summary>
        /// Recognizes the name format by performing heuristic analysis
        /// </summary>
        private void _RecognizeFormatByAnalysis()
        {
            // distinguished name
            Regex r = new Regex(@"((cn|dc|ou|o|street|l|st|c|uid)=[\w\s-]+,)*((cn|dc|ou|o|street|l|st|c|uid)=[\w\s-]+)",
                RegexOptions.Singleline | RegexOptions.CultureInvariant | RegexOptions.IgnoreCase);

            // IsMatch is not anchored, so a match anywhere in the string counts, such as "cn=x"
            // inside a longer value.
            if (r.IsMatch(_identity))
            {
                _format = NameFormat.DistinguishedName;
                return;
            }

            // guid
            try
            {
                // Only the parse result matters; a FormatException means the text is not a GUID.
                Guid g = new Guid(_identity);
                _format = NameFormat.Guid;
                return;
            }
            catch (FormatException)
            {
            }

            // sid
            try
            {
                // The SID text form is tried only after GUID, and an ArgumentException means it is
                // not a SID.
                SecurityIdentifier sid = new SecurityIdentifier(_identity);
                _format = NameFormat.Sid;
                return;
            }
            catch (ArgumentException)
            {
            }

            // upn
            Regex r2 = new Regex(@".+@.+",
                RegexOptions.Singleline | RegexOptions.CultureInvariant | RegexOptions.IgnoreCase);

            // Any text with "@" and characters on each side is taken as a principal name.
            if (r2.IsMatch(_identity))
            {
                _format = NameFormat.UserPrincipalName;
                return;
            }

            // canonical name
            Regex r3 = new Regex(@"([\w-]+\.)*([\w\s-]+)/");
            Regex r4 = new Regex(@"(([\w-]+\.)*([\w\s-]+)/)?(([\w\s-]+/)+([\w\s-]))",
                RegexOptions.Singleline | RegexOptions.CultureInvariant | RegexOptions.IgnoreCase);

            // Tested before the account pattern, so an input like "domain/name" is taken as a
            // canonical name, not an account.
            if (r3.IsMatch(_identity) || r4.IsMatch(_identity))
            {
                _format = NameFormat.CanonicalName;
                return;
            }

            // account
            Regex r5 = new Regex(@"[\w-]+[\\/][\w-]+",
                RegexOptions.Singleline | RegexOptions.CultureInvariant | RegexOptions.IgnoreCase);

            // If nothing matches, the format stays at its default value.
            if (r5.IsMatch(_identity))
            {
                _format = NameFormat.AccountName;
                return;
            }
        }

        /// <summary>
        /// A prefix, when present, decides the format without analysis; user and domain are then
        /// taken from the final identity.
        /// </summary>
        private void _RecognizeFormat()
        {
            if (!_RecognizeFormatByPrefix())
            {
                _RecognizeFormatByAnalysis();
            }

            // extract user part of identity if needed

            _ExtractUserInfo();
        }

        /// <summary>
        /// Leaves the format at its default; callers set it or run recognition.
        /// </summary>
        private IdentityParameter(string identity)
        {
            _identity = identity;
            _rawIdentity = identity;
            _id = new Identity( _rawIdentity );
        }
        public IdentityParameter(Guid guid)
        {
            _identity = guid.ToString();
            _rawIdentity = _identity;
            _id = new Identity( _rawIdentity );
            _format = NameFormat.Guid;
        }
        public IdentityParameter(SecurityIdentifier sid)
        {
            _identity = sid.ToString();
            _rawIdentity = _identity;
            _id = new Identity(_rawIdentity);
            _format = NameFormat.Sid;
        }
        public IdentityParameter(IGenericDirectoryObject obj)
        {
            _identity = obj.DN;
            _rawIdentity = obj.DN;
            _format = NameFormat.DistinguishedName;
            _id = new Identity(_rawIdentity);
            _genericObject = obj;
        }

        /// <summary>
        /// Parses general identity string and creates IdentityParameter object
        /// </summary>
        /// <param name="identity">Name as a directory object reference</param>
        /// <returns>The corresponding IdentityParameter object</returns>
        public static IdentityParameter Parse(string identity)
        {
            IdentityParameter ip = new IdentityParameter(identity);
            ip._RecognizeFormat();
            return ip;
        }

		/// <summary>
		/// Creates IdentityParameter object for specified Distinguished Name
		/// </summary>
		/// <param name="dn">Distinguished Name as a directory object reference</param>
		/// <returns>The corresponding IdentityParameter object</returns>
		public static IdentityParameter FromDN(string dn)
        {
            if(dn == null)
            {
                return null;
            }

            // The format is set directly, with no analysis of the text.
            IdentityParameter ip = new IdentityParameter(dn);
            ip._format = NameFormat.DistinguishedName;
            return ip;
        }

        /// <summary>
        /// Creates IdentityParameter object for specified Security Identifier
        /// </summary>
        /// <param name="sid">SID as a directory object reference</param>
        /// <returns>The corresponding IdentityParameter object</returns>
        public static IdentityParameter FromSid(SecurityIdentifier sid)
        {
            // Throws if sid is null, since its Value is read.
            IdentityParameter ip = new IdentityParameter(sid.Value);
            ip._format = NameFormat.Sid;
            return ip;
        }

        /// <summary>
        /// Creates IdentityParameter object for specified pseudo Distinguished Name
        /// </summary>
        /// <param name="canonicalDN">Pseudo Distinguished Name as a directory object reference</param>
        /// <returns>The corresponding IdentityParameter object</returns>
        public static IdentityParameter FromPseudoDN(string canonicalDN)
        {
            IdentityParameter ip = new IdentityParameter(canonicalDN);
            ip._format = NameFormat.PseudoDN;
            return ip;
        }

		/// <summary>
		/// Creates IdentityParameter from the corresponding directory object
		/// </summary>
		/// <param name="dirObject">The corresponding directory object</param>
		/// <returns>The corresponding IdentityParameter object</returns>
		public static IdentityParameter FromObject(LegacyDirectoryObject dirObject)
        {
            // Takes the object's DN and keeps the object as Object.
            IdentityParameter ip = new IdentityParameter((IGenericDirectoryObject)dirObject);
            return ip;
        }

		/// <summary>
		/// Gets the actual value of identity
		/// </summary>
		/// <value>The identity value</value>
		public string Value
        {
            get
            {
                // For an ArsDirectoryObject format the text comes from LegacyObject, so that must
                // be set.
                if (Format == NameFormat.ArsDirectoryObject)
                {
                    return LegacyObject.ToString();
                }

                if (Format == NameFormat.DistinguishedName)
                {
                    return _identity;
                }

                return _identity;
            }
        }

		/// <summary>
		/// Gets actual 'raw' value of identity
		/// </summary>
		/// <value>The raw value.</value>
		public string RawValue
        {
            get
            {
                if (Format == NameFormat.ArsDirectoryObject)
                {
                    return LegacyObject.ToString();
                }

                return _rawIdentity;
            }
        }

		/// <summary>
		/// Gets identity represented by an instance of DirectoryObject
		/// </summary>
		/// <value>The identity object</value>
		public LegacyDirectoryObject LegacyObject
        {
            get { return _object; }
        }

        /// <summary>
        /// Gets identity format
        /// </summary>
        public NameFormat Format
        {
            get { return _format; }
        }

        /// <summary>
        /// Gets a user encoded by identity, that is a part of UPN or Domain\Name identity representation
        /// </summary>
        public string User
        {
            get { return _user; }
        }

        /// <summary>
        /// Gets a domain encoded by identity, that is a part of UPN or Domain\Name identity representation
        /// </summary>
        public string Domain
        {
            get { return _domain; }
        }

        /// <summary>
        /// Gets an instance of IObjectIdentity represented
        /// </summary>
        public IObjectIdentity Identity
        {
            get { return _id; }
        }

		/// <summary>
		/// Gets generic directory object represented by this instance
		/// </summary>
		/// <value>The <see cref="IGenericDirectoryObject"/></value>
		public IGenericDirectoryObject Object
        {
            get { return _genericObject; }
        }

        /// <summary>
        /// Clone instance of IdentityParameter
        /// </summary>
        /// <returns>Copy of IdentityParameter</returns>
        public object Clone()
        {
            // The copy's raw value is this instance's identity after prefix removal; Identity is
            // built anew from it and Object is carried over.
            IdentityParameter param = _genericObject != null
                ? new IdentityParameter(_genericObject)
                : new IdentityParameter(_identity);
            param._format = _format;
            param._object = _object;
            param._user = _user;
            param._domain = _domain;
            return param;
        }
    }
}
