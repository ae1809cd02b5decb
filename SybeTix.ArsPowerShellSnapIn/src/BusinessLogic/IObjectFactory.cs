/*
 * Wraps an IObjectCache as a generic directory object or as the RootDSE object.
 */
using SybeTix.ArsPowerShellSnapIn.UI;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
    public interface IObjectFactory
    {
        IGenericDirectoryObject Create(IObjectCache cache);
        RootDSEObject CreateRootDSE(IObjectCache cache);
    }
}
