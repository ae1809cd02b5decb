/*
 * Runs an action with a set of controls and reports the outcome as an ActionResult.
 */
using System.Collections.Generic;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Actions
{
    public interface IDirectoryAction
    {
        ActionResult Execute(IEnumerable<IControl> controls);
    }
}
