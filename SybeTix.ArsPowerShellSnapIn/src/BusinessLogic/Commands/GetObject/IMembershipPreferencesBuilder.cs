/*
 * Declares building IMembershipPreferences from an IParameterCollection, the input to
 * IMembershipFiltersBuilder.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject
{
    using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;

    public interface IMembershipPreferencesBuilder
    {
        IMembershipPreferences CreateMembershipPreferences(IParameterCollection parameters);
    }
}
