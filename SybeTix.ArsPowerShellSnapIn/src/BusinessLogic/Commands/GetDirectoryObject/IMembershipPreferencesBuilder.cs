/*
 * Reads the parameter collection into membership preferences, which IMembershipFiltersBuilder
 * takes as its input.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.Internal;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetDirectoryObject
{
    public interface IMembershipPreferencesBuilder
    {
        IMembershipPreferences CreateMembershipPreferences(IParameterCollection parameters);
    }
}
