/*
 * Holds an identity string, given as text or built from a GUID, SID or directory object, and
 * records which naming format it uses. Parse first looks for a format prefix such as "dn=" and
 * strips it. If no known prefix is found, it guesses the format from the string's shape, then
 * splits user and domain for UPN and account names. The other factories and constructors set the
 * format directly without analysis. Value returns the stripped identity, while RawValue keeps the
 * input as given.
 */
using System;
using System.Security.Principal;
using System.Management.Automation;
using System.DirectoryServices;
using System.Text.RegularExpressions;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.UI;

namespace SybeTix.ArsPowerShellSnapIn.Data
{
	public class IdentityParameter : ICloneable, IIdentityParameter
	{
		#region Private variables

		/// <summary>
		/// Working identity; prefix parsing may strip the leading "name=" part.
		/// </summary>
		private String _identity;
		private readonly String _rawIdentity;
		private LegacyDirectoryObject _object;
		private NameFormat _format = NameFormat.Unknown;
		private String _user;
		private String _domain;
		private readonly IObjectIdentity _id;
		private readonly IGenericDirectoryObject _genericObject;

		#endregion

		#region Private methods

		/// <summary>
		/// The capturing group keeps the "=" in the split result, and the limit of 2 leaves any
		/// later "=" in the remainder. So "dn=CN=x,DC=y" gives prefix "dn" and identity
		/// "CN=x,DC=y". An unknown prefix, as in "CN=x", returns false and leaves the string
		/// untouched for analysis.
		/// </summary>
		private Boolean _RecognizeFormatByPrefix()
		{
			var splitter = new Regex(@"(=)");
			var result = splitter.Split(_identity, 2);
			if (result.Length != 3)
				return false;

			var prefix = result[0].ToLower().Trim();

			switch (prefix)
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
				default:
					_format = NameFormat.Unknown;
					break;
			}

			if (_format != NameFormat.Unknown)
				_identity = result[2];
			return (_format != NameFormat.Unknown);
		}

		private void _ExtractUserInfo()
		{
			String[] result = null;

			switch (_format)
			{
				case NameFormat.UserPrincipalName:
					result = Regex.Split(_identity, @"(@)");
					if (result.Length == 3)
					{
						_user = result[0];
						_domain = result[2];
					}
					break;

				case NameFormat.AccountName:
					result = Regex.Split(_identity, @"([\\/])");
					if (result.Length == 3)
					{
						_user = result[2];
						_domain = result[0];
					}
					break;
			}
		}

		private void _RecognizeFormatByAnalysis()
		{
			var dn_regex = new Regex(
				@"((cn|dc|ou|o|street|l|st|c|uid)=[\w\s-]+,)*((cn|dc|ou|o|street|l|st|c|uid)=[\w\s-]+)",
				RegexOptions.Singleline | RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

			if (dn_regex.IsMatch(_identity))
			{
				_format = NameFormat.DistinguishedName;
				return;
			}

			try
			{
				new Guid(_identity);
				_format = NameFormat.Guid;
			}
			catch
			{
				try
				{
					new SecurityIdentifier(_identity);
					_format = NameFormat.Sid;
				}
				catch
				{
					var upn_regex = new Regex(
						@".+@.+",
						RegexOptions.Singleline | RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

					if (upn_regex.IsMatch(_identity))
					{
						_format = NameFormat.UserPrincipalName;
						return;
					}

					var cn_regex = new Regex(
						@"([\w-]+\.)*([\w\s-]+)/");

					var cn_regex2 = new Regex(
						@"(([\w-]+\.)*([\w\s-]+)/)?(([\w\s-]+/)+([\w\s-]))",
						RegexOptions.Singleline | RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

					if (cn_regex.IsMatch(_identity) || cn_regex2.IsMatch(_identity))
					{
						_format = NameFormat.CanonicalName;
						return;
					}

					var sam_regex = new Regex(
						@"[\w-]+[\\/][\w-]+",
						RegexOptions.Singleline | RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

					if (sam_regex.IsMatch(_identity))
						_format = NameFormat.AccountName;
				}
			}
		}

		private void _RecognizeFormat()
		{
			if (!_RecognizeFormatByPrefix())
				_RecognizeFormatByAnalysis();
			_ExtractUserInfo();
		}

		#endregion

		#region Service members

		/// <summary>
		/// The format stays Unknown until the caller sets it or runs recognition.
		/// </summary>
		private IdentityParameter(String identity)
		{
			_identity = identity;
			_rawIdentity = identity;
			_id = new Identity(_rawIdentity);
		}

		public IdentityParameter(Guid guid)
		{
			_identity = guid.ToString();
			_rawIdentity = _identity;
			_id = new Identity(_rawIdentity);
			_format = NameFormat.Guid;
		}

		public IdentityParameter(SecurityIdentifier sid)
		{
			_identity = sid.ToString();
			_rawIdentity = _identity;
			_id = new Identity(_rawIdentity);
			_format = NameFormat.Sid;
		}

		public IdentityParameter(LegacyDirectoryObject obj)
		{
			_identity = obj.DN;
			_rawIdentity = obj.DN;
			_format = NameFormat.DistinguishedName;
			_id = new Identity(_rawIdentity);
			_object = obj;
		}

		public IdentityParameter(IGenericDirectoryObject obj)
		{
			_identity = obj.DN;
			_rawIdentity = obj.DN;
			_format = NameFormat.DistinguishedName;
			_id = new Identity(_rawIdentity);
			_genericObject = obj;
		}

		#endregion

		#region Factory members

		public static IdentityParameter Parse(String identity)
		{
			var ip = new IdentityParameter(identity);
			ip._RecognizeFormat();
			return ip;
		}

		public static IdentityParameter FromDN(string dn)
		{
			if (dn == null)
				return null;
			var ip = new IdentityParameter(dn) {_format = NameFormat.DistinguishedName};
			return ip;
		}

		public static IdentityParameter FromSid(SecurityIdentifier sid)
		{
			var ip = new IdentityParameter(sid.Value) {_format = NameFormat.Sid};
			return ip;
		}

		public static IdentityParameter FromPseudoDN(String canonicalDN)
		{
			var ip = new IdentityParameter(canonicalDN) { _format = NameFormat.PseudoDN };
			return ip;
		}

		public static IdentityParameter FromObject(LegacyDirectoryObject dirObject)
		{
			var ip = new IdentityParameter(dirObject);
			return ip;
		}

		#endregion

		#region Public properties

		/// <summary>
		/// Directory object identities are shown through the object's ToString; every other format
		/// returns the identity after any prefix was stripped.
		/// </summary>
		public String Value
		{
			get
			{
				if (Format == NameFormat.ArsDirectoryObject)
					return LegacyObject.ToString();

				if (Format == NameFormat.DistinguishedName)
					return _identity;

				return _identity;
			}
		}

		public String RawValue
		{
			get
			{
				return (Format != NameFormat.ArsDirectoryObject) ?
					_rawIdentity : LegacyObject.ToString();
			}
		}

		public LegacyDirectoryObject LegacyObject
		{
			get { return _object; }
		}

		public NameFormat Format
		{
			get { return _format; }
		}

		public String User
		{
			get { return _user; }
		}

		public String Domain
		{
			get { return _domain; }
		}

		public IObjectIdentity Identity
		{
			get { return _id; }
		}

		public IGenericDirectoryObject Object
		{
			get { return _genericObject; }
		}

		#endregion

		#region ICloneable members

		/// <summary>
		/// The clone is built from the stripped identity, so its RawValue loses any prefix. The
		/// generic object reference is not carried over.
		/// </summary>
		public Object Clone()
		{
			var clone = new IdentityParameter(_identity)
				{_format = _format, _object = _object, _user = _user, _domain = _domain};
			return clone;
		}

		#endregion
	}
}
