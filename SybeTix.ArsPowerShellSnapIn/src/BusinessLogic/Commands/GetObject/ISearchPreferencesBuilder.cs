/*
 * Declares a two-stage preference build: generic preferences come from parameters first, then
 * object-search preferences are derived from them and an IIdentityDescriptor.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject
{
    using Parameters;
    using Services.Search;

    public interface ISearchPreferencesBuilder
    {
        ISearchPreferences CreateGenericPreferences(IParameterCollection parameters);

        ISearchPreferences CreateObjectSearchPreferences(ISearchPreferences genericPreferences, IIdentityDescriptor descriptor);
    }
}
