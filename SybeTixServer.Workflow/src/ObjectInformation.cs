/*
 * Identifies a directory object by any of DN, GUID, SID or NT account name, plus object class and
 * display name, in a form XmlSerializer writes as attributes. GUID, SID and account are kept as
 * typed values and reach XML through string properties that parse on set. Friendly names and
 * domain parts are derived on read from whichever identifiers are present, with the DN taking
 * priority.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Security.Principal;

namespace SybeTixServer.Common.Services
{
	public class ObjectInformation
	{
		private string _dn;
		private string _objectClass;
		private SecurityIdentifier _objectSid;
		private Guid? _objectGuid;
		private NTAccount _ntAccount;

		public ObjectInformation()
		{
		}

		/// <summary>
		/// Copies the identifiers of another object.
		/// </summary>
		public ObjectInformation(ObjectInformation source)
		{
			_dn = source._dn;
			_objectClass = source._objectClass;
			_objectSid = source._objectSid;
			_objectGuid = source._objectGuid;
			_ntAccount = source._ntAccount;
			DisplayName = source.DisplayName;
		}

		/// <summary>
		/// An object that no identifier names.
		/// </summary>
		public bool IsEmpty()
		{
			// ObjectClass and DisplayName do not count, so an object with only those set is still
			// empty.
			return string.IsNullOrEmpty(_dn) && _objectGuid == null && _objectSid == null && _ntAccount == null;
		}

		/// <summary>
		/// The name of the object a DN names, followed by the canonical name of its container:
		/// "John Smith (corp.com/Sales)".
		/// </summary>
		public static string GetFriendlyNamebyDN(string dn)
		{
			if (string.IsNullOrEmpty(dn))
				return string.Empty;
			string objName = DNUtils.GetChildName(dn);
			string parentDN = DNUtils.GetParentDN(dn);
			if (string.IsNullOrEmpty(parentDN))
				return objName;

			return string.Format("{0} ({1})", objName, DNUtils.GetCanonicalName(parentDN));
		}

		[XmlAttribute("dn")]
		public virtual string DN
		{
			get { return _dn; }
			set { _dn = value; }
		}

		[XmlIgnore]
		public string DnsDomainName
		{
			get
			{
				// Null when there is no DN; otherwise derived by DNUtils from the DN's naming
				// context.
				if (null == _dn)
				{
					return null;
				}
				return DNUtils.GetCanonicalName(DNUtils.GetADNamingContext(_dn));
			}
		}

		[XmlAttribute("displayName")]
		public string DisplayName { get; set; }

		[XmlAttribute("objectClass")]
		public string ObjectClass
		{
			get { return _objectClass; }
			set { _objectClass = value; }
		}

		[XmlIgnore]
		public Guid? ObjectGuid
		{
			get { return _objectGuid; }
			set { _objectGuid = value; }
		}

		[XmlAttribute("guid")]
		public string ObjectGuidString
		{
			get
			{
				if (null == _objectGuid)
					return null;

				return _objectGuid.Value.ToString();
			}
			set
			{
				// Null clears the GUID; other text goes to the Guid constructor, which throws
				// FormatException on text it cannot parse.
				if (null == value)
				{
					_objectGuid = null;
					return;
				}

				_objectGuid = new Guid(value);
			}
		}

		[XmlIgnore]
		public SecurityIdentifier ObjectSid
		{
			get { return _objectSid; }
			set { _objectSid = value; }
		}

		[XmlAttribute("sid")]
		public string ObjectSidString
		{
			get
			{
				if (null == _objectSid)
					return null;

				return _objectSid.ToString();
			}
			set
			{
				if (null == value)
				{
					_objectSid = null;
					return;
				}

				_objectSid = new SecurityIdentifier(value);
			}
		}

		[XmlIgnore]
		public string NetBiosDomainName
		{
			get
			{
				if (null == _ntAccount)
				{
					return null;
				}

				string domainNameNb = _ntAccount.Value;
				int index = domainNameNb.IndexOf('\\');
				if (index < 0)
				{
					// just an account name without a domain; leave the field blank
					return null;
				}

				domainNameNb = domainNameNb.Substring(0, index);

				return domainNameNb;
			}
		}

		[XmlIgnore]
		public string SamAccountName
		{
			get
			{
				if (null == _ntAccount)
				{
					return null;
				}

				string sam = _ntAccount.Value;
				int index = sam.IndexOf('\\');
				if (index >= 0)
				{
					sam = sam.Substring(index + 1);
				}

				return sam;
			}
		}

		[XmlIgnore]
		public NTAccount NTAccount
		{
			get { return _ntAccount; }
			set { _ntAccount = value; }
		}

		[XmlAttribute("ntAccount")]
		public string NTAccountString
		{
			get
			{
				return ((null == _ntAccount) ? null : _ntAccount.Value);
			}
			set
			{
				// Unlike the GUID and SID strings, an empty value here is treated as absent rather
				// than parsed.
				_ntAccount = (string.IsNullOrEmpty(value)) ? null : new NTAccount(value);
			}
		}

		public override string ToString()
		{
			return FriendlyName;
		}

		/// <summary>
		/// The object's own name, without its container.
		/// </summary>
		public string FriendlyNameShort
		{
			get
			{
				// Uses the same order as FriendlyName, DN, then NT account, then SID, so a GUID
				// alone yields an empty string.
				if (false == string.IsNullOrEmpty(_dn))
					return DNUtils.GetChildName(_dn);
				if (null != _ntAccount)
					return _ntAccount.ToString();
				if (null != _objectSid)
					return _objectSid.ToString();
				return string.Empty;
			}
		}

		public string FriendlyName
		{
			get
			{
				// A DN gives the object's name with its container's canonical name; otherwise the
				// account or SID text is shown as is, and an object known only by its GUID shows
				// as empty.
				if (false == string.IsNullOrEmpty(_dn))
				{
					return GetFriendlyNamebyDN(_dn);
				}

				if (null != _ntAccount)
				{
					return _ntAccount.ToString();
				}

				if (null != _objectSid)
				{
					return _objectSid.ToString();
				}

				return string.Empty;
			}
		}
	}
}
