/*
 * Groups the directory steps of a restore, all keyed by IObjectCache: listing the deleted children
 * of a target, restoring one object with a set of controls, and deleting an object permanently.
 */
using System.Collections.Generic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.RestoreDeleted
{
    public interface IRestoreServices
    {
        void PermanentDelete(IObjectCache cache);

        IObjectCache RestoreObject(
            IObjectCache target, IEnumerable<IControl> controls);

        IEnumerable<IObjectCache> GetDeletedChildren(IObjectCache target);
    }
}
