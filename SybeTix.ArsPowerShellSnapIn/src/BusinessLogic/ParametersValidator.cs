/*
 * Runs an ActiveRoles server requirement check for each supplied parameter that is listed as
 * needing one. A static map, filled once by the static constructor, ties each such parameter id to
 * an action that calls the requirements validator's ActiveRolesServer with that id. Validate walks
 * the supplied parameter ids and runs the matching action for each mapped one, skipping the rest.
 */
using System;
using System.Collections.Generic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
    internal class ParametersValidator: IParametersValidator
    {
        private readonly IRequirementsValidator requirementsValidator;

        public ParametersValidator(IRequirementsValidator requirementsValidator)
        {
            this.requirementsValidator = requirementsValidator;
        }

        /// <summary>
        /// Shared by all instances and only written during static construction.
        /// </summary>
        private static readonly Dictionary<ParameterId, Action<IRequirementsValidator>> RequirementsMap =
            new Dictionary<ParameterId, Action<IRequirementsValidator>>();

        static ParametersValidator()
        {
            RequireActiveRolesServer(RequirementsMap, ParameterId.RequireManagerApproval);
            RequireActiveRolesServer(RequirementsMap, ParameterId.RequireSecondaryOwnerApproval);
            RequireActiveRolesServer(RequirementsMap, ParameterId.ManagerCanUpdateMembershipList);
            RequireActiveRolesServer(RequirementsMap, ParameterId.SecondaryOwnersCanUpdateMembershipList);
            RequireActiveRolesServer(RequirementsMap, ParameterId.SecondaryOwner);
            RequireActiveRolesServer(RequirementsMap, ParameterId.Keywords);
            RequireActiveRolesServer(RequirementsMap, ParameterId.Published);
            RequireActiveRolesServer(RequirementsMap, ParameterId.ConsiderSecondaryOwnership);
            RequireActiveRolesServer(RequirementsMap, ParameterId.ConsiderInheritedOwnership);
            RequireActiveRolesServer(RequirementsMap, ParameterId.Control);
        }

        private static void RequireActiveRolesServer(Dictionary<ParameterId, Action<IRequirementsValidator>> map, ParameterId id)
        {
            // Dictionary.Add throws on a repeated id, so each parameter can be listed only once;
            // the captured id tells the validator which parameter triggered the check.
            map.Add(id, r => r.ActiveRolesServer(id));
        }

        void IParametersValidator.Validate(IParameterCollection parameters)
        {
            foreach (ParameterId pid in parameters)
            {
                Action<IRequirementsValidator> val;
                // Ids without an entry carry no requirement and are skipped.
                if (RequirementsMap.TryGetValue(pid, out val))
                    val(requirementsValidator);
            }
        }
    }
}
