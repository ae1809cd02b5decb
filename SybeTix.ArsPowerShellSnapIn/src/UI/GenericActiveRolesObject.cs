/*
 * Adds no members to GenericDirectoryObject; it is the shared base that ATLinkObject and
 * AccessTemplateObject derive from, and it passes their arguments straight through.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Classes;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;

namespace SybeTix.ArsPowerShellSnapIn.UI
{
    public class GenericActiveRolesObject : GenericDirectoryObject
    {
        public GenericActiveRolesObject(IObjectCache objectInfo, IClassFactory classFactory, IOutputObjectBuilder objectBuilder) : base(objectInfo, classFactory, objectBuilder)
        {
        }
    }
}
