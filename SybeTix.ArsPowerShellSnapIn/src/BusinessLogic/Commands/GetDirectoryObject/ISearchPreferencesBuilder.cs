/*
 * Builds preferences in two stages: generic ones from the parameters, then object-search ones from
 * those generic preferences plus an identity descriptor.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.Search;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetDirectoryObject
{
    public interface ISearchPreferencesBuilder
    {
        ISearchPreferences CreateGenericPreferences(IParameterCollection parameters);

        ISearchPreferences CreateObjectSearchPreferences(ISearchPreferences genericPreferences,
                                                         IIdentityDescriptor descriptor);
    }
}
