/*
 * Adds no members to GenericActiveRolesObject; it serves as a distinct type that
 * ATLinkObject.AccessTemplate casts built objects to.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Classes;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;

namespace SybeTix.ArsPowerShellSnapIn.UI
{
    public class AccessTemplateObject : GenericActiveRolesObject
    {
        public AccessTemplateObject(IObjectCache objectInfo, IClassFactory classFactory, IOutputObjectBuilder objectBuilder) : base(objectInfo, classFactory, objectBuilder)
        {
        }
    }
}
