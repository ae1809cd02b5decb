/*
 * Takes the restored objects as one enumerable and writes them out in a single call.
 */
using System.Collections.Generic;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.RestoreDeleted
{
    public interface IRestoredObjectWriter
    {
        void Write(IEnumerable<IObjectCache> objects);
    }
}
