/*
 * Declares restoring one IObjectCache under an IRestoreConfig and returning a sequence of restored
 * objects.
 */
using System.Collections.Generic;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.RestoreDeleted
{
    public interface IObjectRestorer
    {
        IEnumerable<IObjectCache> RestoreObject(IObjectCache targetObject, IRestoreConfig config);
    }
}
