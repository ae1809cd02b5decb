using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;

namespace SybeTix.ArsPowerShellSnapIn.UI
{
	// This class encloses an access template retrieved from Active Directory.
	public class AccessTemplateObject : GenericActiveRolesObject
	{
		/// <summary>
		/// Takes one cache, unlike the principal wrappers, which also take a domain cache;
		/// everything goes to the base.
		/// </summary>
		public AccessTemplateObject(IObjectCache objectInfo,
			IClassFactory classFactory, IOutputObjectBuilder objectBuilder)
			: base(objectInfo, classFactory, objectBuilder)
		{
		}
	}
}
