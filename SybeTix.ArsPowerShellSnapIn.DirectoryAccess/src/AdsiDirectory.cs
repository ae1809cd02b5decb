/*
 * Binds to directory objects and schema entries over ADSI using one stored credential, a path
 * builder and bind flags, and exposes name translation for each server type. Every bind goes
 * through NativeBind, which opens the path through the provider's IADsOpenDSObject moniker and
 * maps selected COM error codes to the snap-in's own exceptions. BindToObject and FastBindToObject
 * wrap the raw object in a DirectoryEntry that carries the same credentials. The three subclasses
 * differ in ServerType and in which INameTranslate they build, and AdsiArsDirectory also sends
 * serialized requests through the rootDSE's EDM interface.
 */
using System;
using System.DirectoryServices;
using System.DirectoryServices.Protocols;
using System.Net;
using System.Runtime.InteropServices;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess.Exceptions;

namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess
{
	public abstract class AdsiDirectory : IDirectoryEx, ISchemaCache
	{
		private readonly AdsPathBuilder _pathBuilder;
		/// <summary>
		/// Used for every bind, except that FastBindToObject adds FastBind on top of these flags.
		/// </summary>
		private readonly AuthenticationTypes _bindFlags;
		private readonly DirectoryCredential _cred;

		public abstract ServerType ServerType { get; }
		public abstract INameTranslate NameTranslate { get; }


		/// <summary>
		/// pathBuilder is required because every path and the server name come from it. cred must
		/// also be non-null in practice, since every bind reads its user name and password.
		/// </summary>
		protected AdsiDirectory(DirectoryCredential cred, AdsPathBuilder pathBuilder, AuthenticationTypes bindFlags)
		{
			if (pathBuilder == null)
			{
				throw new ArgumentNullException("pathBuilder");
			}

			_cred = cred;
			_pathBuilder = pathBuilder;
			_bindFlags = bindFlags;
		}


		public string ServerName
		{
			get { return _pathBuilder.ServerName; }
		}

		public DirectoryCredential Credential
		{
			get { return _cred; }
		}

		/// <summary>
		/// The DirectoryEntry is given the same auth type, user name and password as the bind, so
		/// operations through it authenticate the same way. The local IADs reference is released in
		/// the finally block on both success and failure.
		/// </summary>
		public virtual IDirectoryObject BindToObject(string dn)
		{
			string adsPath = _pathBuilder.GetDirectoryPath(dn);
			Interop.ActiveDs.IADs iads = null;
			try
			{
				iads = NativeBind(adsPath);
				var de = new DirectoryEntry(iads)
				         	{AuthenticationType = _bindFlags, Username = _cred.FullUserName, Password = _cred.GetNonSecurePassword()};
				return new AdsiDirectoryObject(de);
			}
			finally
			{
				if (iads != null)
				{
					Marshal.FinalReleaseComObject(iads);
				}
			}
		}

		/// <summary>
		/// Works like BindToObject but ORs FastBind into the flags, for example Secure | FastBind.
		/// The combined flags are stored on the DirectoryEntry as well.
		/// </summary>
		public IDirectoryObject FastBindToObject(string dn)
		{
			string adsPath = _pathBuilder.GetDirectoryPath(dn);
			AuthenticationTypes flags =  _bindFlags | AuthenticationTypes.FastBind;
			Interop.ActiveDs.IADs iads = null;
			try
			{
				iads = NativeBind(adsPath, flags);
				var de = new DirectoryEntry(iads)
				         	{AuthenticationType = flags, Username = _cred.FullUserName, Password = _cred.GetNonSecurePassword()};
				return new AdsiDirectoryObject(de);
			}
			finally
			{
				if (iads != null)
				{
					Marshal.FinalReleaseComObject(iads);
				}
			}
		}

		public string GetAdsPath(string distinguishedName)
		{
			return _pathBuilder.GetDirectoryPath(distinguishedName);
		}

		/// <summary>
		/// Builds a System.DirectoryServices.Protocols connection to the path builder's server and
		/// port with Negotiate auth. No bind happens here, and the caller owns and disposes the
		/// connection.
		/// </summary>
		public virtual LdapConnection GetConnection()
		{
			var id = new LdapDirectoryIdentifier(_pathBuilder.ServerName, _pathBuilder.Port);
			var networkCredential = new NetworkCredential(_cred.User, _cred.GetNonSecurePassword(), _cred.Domain);
			var conn = new LdapConnection(id, networkCredential, AuthType.Negotiate);
			return conn;
		}

		/// <summary>
		/// AdsiArsDirectory overrides this; the base class and the other two subclasses throw.
		/// </summary>
		public virtual string ExecuteRequest(IRequest request)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Returns null when the schema path binds to something that is not a class, releasing that
		/// object first. Bind errors still surface as the exceptions thrown by NativeBind.
		/// </summary>
		public IClassSchema GetClassSchema(string className)
		{
			string adsPath = _pathBuilder.GetSchemaPath(className);
			Interop.ActiveDs.IADs iads = NativeBind(adsPath);

			if (iads == null)
				return null;

			var iadsClass = iads as Interop.ActiveDs.IADsClass;

			if (iadsClass == null)
			{
				Marshal.FinalReleaseComObject(iads);
				return null;
			}

			return AdsiClassSchema.Create(this, iadsClass);
		}

		/// <summary>
		/// Unlike GetClassSchema, a schema entry that is not an attribute is reported as
		/// InvalidPathnameException rather than null.
		/// </summary>
		public IAttributeSchema GetAttributeSchema(string attributeName)
		{
			string adsPath = _pathBuilder.GetSchemaPath(attributeName);
			Interop.ActiveDs.IADs iads = NativeBind(adsPath);

			if (iads == null)
				return null;

			var iadsProperty = iads as Interop.ActiveDs.IADsProperty;

			if (iadsProperty == null)
			{
				Marshal.FinalReleaseComObject(iads);
				throw new InvalidPathnameException(adsPath);
			}

			return new AdsiAttributeSchema(iadsProperty);
		}

		private Interop.ActiveDs.IADs NativeBind(string adsPath)
		{
			return NativeBind(adsPath, _bindFlags);
		}

		/// <summary>
		/// On success the caller owns the returned IADs and must release it. For a ProviderPrefix
		/// of LDAP the moniker is "LDAP:". Its IADsOpenDSObject is released in the inner finally
		/// whether or not OpenDSObject succeeds, and KeepAlive keeps its wrapper alive until the
		/// open call has returned.
		/// </summary>
		private Interop.ActiveDs.IADs NativeBind(string adsPath, AuthenticationTypes bindFlags)
		{
			Interop.ActiveDs.IADsOpenDSObject iadsOpenDsObject = null;
			Interop.ActiveDs.IADs iads = null;

			try
			{
				try
				{
					iadsOpenDsObject = (Interop.ActiveDs.IADsOpenDSObject)Marshal.BindToMoniker(_pathBuilder.ProviderPrefix + ":");
					iads = (Interop.ActiveDs.IADs)iadsOpenDsObject.OpenDSObject(adsPath, _cred.FullUserName, _cred.GetNonSecurePassword(), (int)bindFlags);
					GC.KeepAlive(iadsOpenDsObject);
				}
				finally
				{
					if (iadsOpenDsObject != null)
					{
						Marshal.FinalReleaseComObject(iadsOpenDsObject);
					}
				}
			}
			catch (COMException e)
			{
				if (iads != null)
				{
					Marshal.FinalReleaseComObject(iads);
				}

				// Known error codes become typed exceptions that carry the path or the server
				// name; any other COM error is rethrown unchanged.
				switch (e.ErrorCode)
				{
					case unchecked ((int)0x80005000):	// E_ADS_BAD_PATHNAME
					case unchecked ((int)0x800426BD):
						throw new InvalidPathnameException(adsPath, e);
					case unchecked ((int)0x80072020):
						throw new ObjectNotFoundException(adsPath, e);
					case unchecked ((int)0x8007203A):	// returns "The server is not operational"
						throw new ServerNotOperationalException(_pathBuilder.ServerName, e);
					case unchecked((int) 0x8007052E):	// returns "Logon failure: unknown user name or bad password."
						throw new LogonFailureException("Logon failure: unknown user name or bad password.", e);
					case unchecked ((int)0x80072032):	// ERROR_DS_INVALID_DN_SYNTAX
						throw new InvalidDNSyntaxException(adsPath, e);
					default:
						throw;
				}
			}
			catch (Exception)
			{
				if (iads != null)
				{
					Marshal.FinalReleaseComObject(iads);
				}

				throw;
			}

			return iads;
		}


		#region ISchemaCache Members
		/// <summary>
		/// Opaque value stored by SetCookie and read back through IDirectory.Cookie; this class
		/// never interprets it.
		/// </summary>
		private object cookie;

		object IDirectory.Cookie
		{
			get { return cookie; }
		}

		public void SetCookie(object c)
		{
			cookie = c;
		}
		#endregion
	}

	public class AdsiAdamDirectory : AdsiDirectory
	{
		private readonly INameTranslate _nameTranslate;

		public AdsiAdamDirectory(DirectoryCredential cred, AdsPathBuilder pathBuilder, AuthenticationTypes bindFlags)
			: base(cred, pathBuilder, bindFlags)
		{
			_nameTranslate = new Adsi.NameTranslate.AdamNameTranslate();
		}

		public override ServerType ServerType
		{
			get { return ServerType.Adam; }
		}

		public override INameTranslate NameTranslate
		{
			get { return _nameTranslate; }
		}
	}

	public class AdsiAdDirectory : AdsiDirectory
	{
		private readonly INameTranslate _nameTranslate;

		/// <summary>
		/// domainName is used only by AdNameTranslate, which binds its translator to that domain.
		/// </summary>
		public AdsiAdDirectory(DirectoryCredential cred, AdsPathBuilder pathBuilder, AuthenticationTypes bindFlags, string domainName) : base(cred, pathBuilder, bindFlags)
		{
			_nameTranslate = new Adsi.AdNameTranslate(domainName, cred);
		}

		public override ServerType ServerType
		{
			get { return ServerType.ActiveDirectory; }
		}

		public override INameTranslate NameTranslate
		{
			get { return _nameTranslate; }
		}
	}

	public class AdsiArsDirectory : AdsiDirectory
	{
		private readonly INameTranslate _nameTranslate;

		public AdsiArsDirectory(DirectoryCredential cred, AdsPathBuilder pathBuilder, AuthenticationTypes bindFlags)
			: base(cred, pathBuilder, bindFlags)
		{
			// The path builder's path for an empty DN is passed as the server argument of
			// ArsNameTranslate.
			_nameTranslate = new Adsi.ArsNameTranslate(GetAdsPath(string.Empty), cred);
		}

		public override ServerType ServerType
		{
			get { return ServerType.ActiveRoles; }
		}

		public override INameTranslate NameTranslate
		{
			get { return _nameTranslate; }
		}

		/// <summary>
		/// Binds rootDSE with FastBind, casts its native object to IEDM and returns the server's
		/// string reply to the serialized request. The using block disposes the bound object
		/// afterward.
		/// </summary>
		public override string ExecuteRequest(IRequest request)
		{
			using (IDirectoryObject rootDSE = FastBindToObject("rootDSE"))
			{
				var edm = (Interop.ArsAdsi.IEDM)rootDSE.DirectoryEntry.NativeObject;
				return edm.ExecuteRequest(request.Serialize());
			}
		}
	}
}
