/*
 * Declares deriving a sequence of IControl objects from the Directory namespace out of an
 * IParameterCollection.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetManagedObjects
{
    using System.Collections.Generic;
    using BusinessLogic.Directory;
    using Parameters;

    public interface IGetManagedObjectControlBuilder
    {
        IEnumerable<IControl> GetControls(IParameterCollection parameters);
    }
}
