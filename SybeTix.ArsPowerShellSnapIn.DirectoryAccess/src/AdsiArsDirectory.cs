/*
 * Directory whose bound objects are all wrapped as AdsiEdmDirectoryObject, with name translation
 * done through ArsNameTranslate and XML requests run through rootDSE.
 */
using System.DirectoryServices;
using Interop.ArsAdsi;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess.Adsi;

namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess
{
	public class AdsiArsDirectory : AdsiDirectory
	{
		private readonly INameTranslate _nameTranslate;

		public AdsiArsDirectory(DirectoryCredential cred, AdsPathBuilder pathBuilder, AuthenticationTypes bindFlags)
			: base(cred, pathBuilder, bindFlags)
		{
			// The translator receives, as its server argument, the ADs path that GetAdsPath builds
			// for an empty DN.
			_nameTranslate = new ArsNameTranslate(GetAdsPath(string.Empty), cred);
		}

		public override ServerType ServerType
		{
			get { return ServerType.ActiveRoles; }
		}

		public override INameTranslate NameTranslate
		{
			get { return _nameTranslate; }
		}

		public override string ExecuteRequest(IRequest request)
		{
			// Binds rootDSE with FastBind and sends the serialized request XML through its IEDM
			// interface; using disposes the object once the reply string has been read.
			using(IDirectoryObject directoryObject = (IDirectoryObject)FastBindToObject("rootDSE"))
			{
				var edm = (IEDM)directoryObject.DirectoryEntry.NativeObject;

				string requestXml = request.Serialize();
				string result = edm.ExecuteRequest(requestXml);
				return result;
			}
		}

		protected override IDirectoryObject CreateDirectoryObject(DirectoryEntry directoryEntry)
		{
			return new AdsiEdmDirectoryObject(this, directoryEntry);
		}
	}
}
