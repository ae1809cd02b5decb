/*
 * Registers the password-settings-object applies-to command as an ICommand named
 * "PasswordSettingsObject.AppliesTo.Get", together with the config builder it depends on, and
 * returns the same container for chaining.
 */
using Microsoft.Practices.Unity;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetPsoAppliesTo;

namespace SybeTix.ArsPowerShellSnapIn.Configuration.Commands
{
    internal static class GetPsoAppliesToConfiguration
    {
        public static IUnityContainer Configure(IUnityContainer container, bool enableInterception)
        {
            container
                .RegisterSingleton<IPsoAppliesToConfigBuilder, PsoAppliesToConfigBuilder>(enableInterception)
                .RegisterSingleton<ICommand, GetPsoAppliesToCommand>("PasswordSettingsObject.AppliesTo.Get", enableInterception);

            return container;
        }
    }
}
