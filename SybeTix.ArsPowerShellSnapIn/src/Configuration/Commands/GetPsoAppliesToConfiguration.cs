/*
 * Registers the password settings object applies-to command as a singleton ICommand named
 * "PasswordSettingsObject.AppliesTo.Get", with its config builder as an unnamed singleton, each
 * with the interception flag.
 */
using Microsoft.Practices.Unity;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetPsoAppliesTo;

namespace SybeTix.ArsPowerShellSnapIn.Configuration.Commands 
{
    internal static class GetPsoAppliesToConfiguration
    {
        public static IUnityContainer Configure(
            IUnityContainer container,
            bool enableInterception)
        {
            container
                .RegisterSingleton<IPsoAppliesToConfigBuilder, PsoAppliesToConfigBuilder>(enableInterception)
                .RegisterSingleton<ICommand, GetPsoAppliesToCommand>("PasswordSettingsObject.AppliesTo.Get", enableInterception);
            return container;
        }
    }
}
