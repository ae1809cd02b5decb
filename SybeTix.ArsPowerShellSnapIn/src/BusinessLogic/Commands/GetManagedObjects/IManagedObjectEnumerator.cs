/*
 * Declares enumerating IObjectCache entries for a target DN, taking both the raw
 * IParameterCollection and a prepared IDirectorySearchConfig.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetManagedObjects
{
    using System.Collections.Generic;
    using Commands.GetObject;
    using Parameters;

    public interface IManagedObjectEnumerator
    {
        IEnumerable<IObjectCache> EnumerateObjects(
            string targetDN, IParameterCollection parameters, IDirectorySearchConfig config);
    }
}
