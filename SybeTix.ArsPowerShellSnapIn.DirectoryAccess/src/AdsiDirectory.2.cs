/*
 * Base for the directory kinds. It turns DNs into ADs paths with an AdsPathBuilder, opens native
 * ADSI objects with the stored credential and bind flags, and wraps them in DirectoryEntry-based
 * directory objects. Binds go through NativeBind, which maps known COM error codes to typed
 * exceptions. Subclasses choose the wrapper type by overriding CreateDirectoryObject. The class
 * also hands out one cached LdapConnection, reads class and attribute schema, and holds an opaque
 * cookie for IDirectory callers.
 */
using System;
using System.DirectoryServices;
using System.DirectoryServices.Protocols;
using System.Net;
using System.Runtime.InteropServices;
using Interop.ActiveDs;
using System.Security.Principal;


namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess
{
	public abstract class AdsiDirectory : IDirectoryEx
	{
		private readonly AdsPathBuilder _pathBuilder;
		private readonly AuthenticationTypes _bindFlags;
		private readonly DirectoryCredential _cred;
		private LdapConnection ldapConnection = null;
		private object cookie;

		protected AdsiDirectory(DirectoryCredential cred, AdsPathBuilder pathBuilder, AuthenticationTypes bindFlags)
		{
		    // Only pathBuilder is checked; a null cred fails later, because binds read its user
		    // name and password.
		    if (pathBuilder == null)
				throw new ArgumentNullException("pathBuilder");

		    _cred = cred;
			_pathBuilder = pathBuilder;
			_bindFlags = bindFlags;
		}

		public string ServerName
		{
			get { return _pathBuilder.ServerName; }
		}

		public int ServerPort
		{
			get { return _pathBuilder.Port; }
		}
       
		public virtual bool IsGlobalCatalog
		{
			get { return false; }
		}

		public DirectoryCredential Credential
		{
			get { return _cred; }
		}

		public virtual IDirectoryObject BindToObject(string dn)
		{
			string path = _pathBuilder.GetDirectoryPath(dn);
			IADs o = null;

			try
			{
				o = NativeBind(path);
				// The entry wraps the already-bound native object with the same flags and
				// credentials. KeepAlive keeps o reachable until the wrapper exists, and the
				// finally block releases o even if wrapping fails.
				var de = new DirectoryEntry(o) { AuthenticationType = _bindFlags, Username = _cred.FullUserName, Password = _cred.GetNonSecurePassword() };
				GC.KeepAlive(o);
				return CreateDirectoryObject(de);
			}
			finally
			{
				if (null != o)
				{
					Marshal.FinalReleaseComObject (o);
				}
			}
		}

		public IDirectoryObject FastBindToObject(string dn)
		{
			string path = _pathBuilder.GetDirectoryPath(dn);
			AuthenticationTypes bindFlags = _bindFlags | AuthenticationTypes.FastBind;
			IADs o = null;

			try
			{
				// The native bind runs first because DirectoryEntry binds lazily. Binding here
				// makes bad paths or logons fail now, as the mapped exceptions; the probe object
				// is then released.
				o = NativeBind(path, bindFlags);

				var de = new DirectoryEntry(path, _cred.FullUserName, _cred.GetNonSecurePassword(), bindFlags);
				return CreateDirectoryObject(de);
			}
			finally
			{
				if (null != o)
				{
					Marshal.FinalReleaseComObject (o);
				}
			}
		}

		public string GetAdsPath(string distinguishedName)
		{
			return _pathBuilder.GetDirectoryPath(distinguishedName);
		}

		public virtual System.DirectoryServices.Protocols.LdapConnection GetConnection()
		{
			// The connection is created on the first call, with Negotiate authentication and the
			// credential's user, password and domain, and the same instance is returned on every
			// later call.
			if (ldapConnection == null)
			{
				var directoryIdentifier = new LdapDirectoryIdentifier(_pathBuilder.ServerName, _pathBuilder.Port);
				var networkCred = new NetworkCredential(_cred.User, _cred.GetNonSecurePassword(), _cred.Domain);
				ldapConnection = new LdapConnection(directoryIdentifier, networkCred, AuthType.Negotiate);
			}
			return ldapConnection;
		}

		public virtual string ExecuteRequest(IRequest request)
		{
			throw new NotImplementedException();
		}

	    public abstract ServerType ServerType { get; }

		public abstract INameTranslate NameTranslate { get; }

		#region IDirectory Members

		/// <summary>
		/// Explicit implementation: the value stored by SetCookie can be read only through an
		/// IDirectory reference.
		/// </summary>
		object IDirectory.Cookie
		{
			get { return cookie; }
		}

		public IClassSchema GetClassSchema(string className)
		{
			string path = _pathBuilder.GetSchemaPath(className);
			IADs o = NativeBind(path);
			// Schema objects that are not classes yield null. The native object is released after
			// AdsiClassSchema.Create has copied its values.
			if (null == o)
				return null;

			try
			{
				var ico = o as IADsClass;
				return ico == null ? null : AdsiClassSchema.Create(this, ico);
			}
			finally
			{
				Marshal.FinalReleaseComObject(o);
			}
		}

		public IAttributeSchema GetAttributeSchema(string attributeName)
		{
			string path = _pathBuilder.GetSchemaPath(attributeName);
			IADs o = NativeBind(path);
			if (null == o)
				return null;

			// A schema object that is not a property is released and reported as a bad path. On
			// success the native object goes to AdsiAttributeSchema and is not released here.
			var ipr = o as IADsProperty;
			if (null == ipr)
			{
				Marshal.FinalReleaseComObject(o);
				throw new InvalidPathnameException(path);
			}

			return new AdsiAttributeSchema(ipr);
		}


		#endregion
		
		protected virtual IDirectoryObject CreateDirectoryObject(DirectoryEntry directoryEntry)
		{
			return new AdsiDirectoryObject(this, directoryEntry);
		}

		private IADs NativeBind(string adsPath)
		{
			return NativeBind(adsPath, _bindFlags);
		}

		private IADs NativeBind(string adsPath, AuthenticationTypes bindFlags)
		{
			IADsOpenDSObject open = null;
			IADs result = null;

			try
			{
				try
				{
					// The provider prefix plus a colon, for example "LDAP:", names the namespace
					// object whose OpenDSObject binds with explicit credentials. That object is
					// released in the inner finally in every case.
					open = (IADsOpenDSObject)Marshal.BindToMoniker(_pathBuilder.ProviderPrefix + ":");
					result = (IADs)open.OpenDSObject(adsPath, _cred.FullUserName, _cred.GetNonSecurePassword(), (int)bindFlags);
				}
				finally
				{
					if (null != open)
						Marshal.FinalReleaseComObject(open);
				}
			}
			catch (COMException e)
			{
				if (null != result)
					Marshal.FinalReleaseComObject(result);

				// Known codes become typed exceptions; for example, 0x80072030 becomes
				// ObjectNotFoundException(adsPath), and unknown codes are rethrown unchanged.
				// Exceptions thrown in this block are not caught by the catch (Exception) below.
				switch (e.ErrorCode)
				{
					// E_ADS_BAD_PATHNAME (0x80005000)
					case unchecked((int)0x80005000):
					case unchecked((int)0x800426BD):
						throw new InvalidPathnameException(adsPath, e);

					// LDAP_INVALID_DN_SYNTAX (0x80072032)
					case unchecked((int)0x80072032):
						throw new InvalidDNSyntaxException(adsPath, e);

					// LDAP_OPERATIONS_ERROR (0x80072020)
					case unchecked((int)0x80072020):
					// LDAP_NO_SUCH_OBJECT (0x80072030)
					case unchecked((int)0x80072030):
						throw new ObjectNotFoundException(adsPath, e);

					// LDAP_SERVER_DOWN (0x8007203A)
					case unchecked((int)0x8007203A):				
						throw new ServerNotOperationalException(_pathBuilder.ServerName, e);

					// ERROR_LOGON_FAILURE (0x8007052E)
					case unchecked((int)0x8007052E):
						throw new LogonFailureException("Logon failure: unknown user name or bad password.", e);
										
					default:
						throw;
				}
			}
			catch (Exception)
			{
				if (null != result)
					Marshal.FinalReleaseComObject(result);
				throw;
			}

			GC.KeepAlive(open);
			GC.KeepAlive(result);
			return result;
		}

        public void SetCookie(object c)
		{
			cookie = c;
		}
	}
}
