/*
 * Turns the two ownership switches of a managed-objects search into server controls. Each switch
 * that is not empty adds one named control with the value "1", so with neither switch set the
 * returned list is empty.
 */
using System.Collections.Generic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetManagedObjects
{
    internal class GetManagedObjectControlBuilder : IGetManagedObjectControlBuilder
    {
        public IEnumerable<IControl> GetControls(IParameterCollection parameters)
        {
            var result = new List<IControl>();
            // Only IsEmpty is checked and the parameter's value is never read, so any supplied
            // value turns the control on.
            if (!(parameters.Get(ParameterId.ConsiderInheritedOwnership).IsEmpty))
                result.Add(new ControlImpl { Name = "OwnershipExpansion-InheritedOwnership", Value = "1" });

            if (!(parameters.Get(ParameterId.ConsiderSecondaryOwnership).IsEmpty))
                result.Add(new ControlImpl { Name = "OwnershipExpansion-SecondaryOwners", Value = "1" });
            return result;
        }
    }
}
