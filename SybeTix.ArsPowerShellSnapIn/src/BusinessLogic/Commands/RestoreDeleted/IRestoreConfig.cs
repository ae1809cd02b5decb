/*
 * Holds restore options: a RestoreTree flag and IControl objects from the Directory namespace.
 */
using System.Collections.Generic;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.RestoreDeleted
{
    using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory;

    public interface IRestoreConfig
    {
        bool RestoreTree { get; }
        IEnumerable<IControl> Controls { get; }
    }
}
