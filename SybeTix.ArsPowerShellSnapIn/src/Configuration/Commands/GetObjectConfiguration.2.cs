/*
 * Wires the Get-object command into a Unity container. Each service interface used by the
 * directory search is mapped to one concrete implementation through RegisterSingleton: search
 * configuration, LDAP and client-side filters for identities, types, membership, users, computers,
 * groups and tombstones, attribute loading and conversion, and PowerShell output. The command
 * itself is registered as an ICommand under the name "Object.Get". Nothing is resolved here; the
 * container builds the object graph later, when that named command is resolved, and injects these
 * registrations wherever their interfaces are asked for. The enableInterception flag is passed
 * unchanged to every registration.
 */
using Microsoft.Practices.Unity;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Filtering;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Ldap;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.IdentityLdapFilterBuilder;

namespace SybeTix.ArsPowerShellSnapIn.Configuration.Commands
{
    /// <summary>
    /// Holds only the static Configure method and keeps no state of its own.
    /// </summary>
    internal class GetObjectConfiguration
    {
        /// <summary>
        /// Adds the registrations to the given container and returns that same container, so
        /// callers can chain several Configure calls; enableInterception is forwarded to each
        /// registration rather than read here.
        /// </summary>
        public static IUnityContainer Configure(IUnityContainer container, bool enableInterception)
        {
            // Registration only records mappings, so the order of this chain does not decide which
            // object is built first, and a type may be listed before the interfaces its
            // constructor depends on.
            container
                .RegisterSingleton<IDirectorySearchConfigBuilder, DirectorySearchConfigBuilder>(enableInterception)
                .RegisterSingleton<IDirectoryObjectSearcher, DirectoryObjectSearcher>(enableInterception)
                .RegisterSingleton<IDirectoryObjectWriter, DirectoryObjectWriter>(enableInterception)
                .RegisterSingleton<ISearchPreferencesBuilder, SearchPreferencesBuilder>(enableInterception)
                .RegisterSingleton<IOutputAttributesBuilder, OutputAttributesBuilder>(enableInterception)
                .RegisterSingleton<IOutputAttributesFactory, OutputAttributesFactory>(enableInterception)
                .RegisterSingleton<IIdentityDescriptorBuilder, IdentityDescriptorBuilder>(enableInterception)
                .RegisterSingleton<IObjectSearchFilterBuilder, ObjectSearchFilterBuilder>(enableInterception)
                .RegisterSingleton<IConditionFactory, ConditionFactory>(enableInterception)
                .RegisterSingleton<IConditionBuilder, ConditionBuilder>(enableInterception)
                .RegisterSingleton<ISearchConditionsBuilder, SearchConditionsBuilder>(enableInterception)
                .RegisterSingleton<ITypeDescriptorBuilder, TypeDescriptorBuilder>(enableInterception)
                .RegisterSingleton<ITypeFilterBuilder, TypeFilterBuilder>(enableInterception)
                .RegisterSingleton<IMembershipPreferencesBuilder, MembershipPreferencesBuilder>(enableInterception)
                .RegisterSingleton<IMembershipFiltersBuilder, MembershipFiltersBuilder>(enableInterception)
                .RegisterSingleton<ILdapFilterOperations, LdapFilterOperations>(enableInterception)
                .RegisterSingleton<IClientFilterFactory, ClientFilterFactory>(enableInterception)
                .RegisterSingleton<IDirectoryObjectSearcher, DirectoryObjectSearcher>(enableInterception)
                .RegisterSingleton<IObjectSequenceBuilder, ObjectSequenceBuilder>(enableInterception)
                .RegisterSingleton<IAttributeLoader, AttributeLoader>(enableInterception)
                .RegisterSingleton<IDirectoryObjectWriter, DirectoryObjectWriter>(enableInterception)
                .RegisterSingleton<IPowershellObjectBuilder, PowershellObjectBuilder>(enableInterception)
                .RegisterSingleton<IOutputValueBuilder, OutputValueBuilder>(enableInterception)
                .RegisterSingleton<IPowershellObjectFactory, PowershellObjectFactory>(enableInterception)
                .RegisterSingleton<IAttributeValueConverter, AttributeValueConverter>(enableInterception)
                .RegisterSingleton<IUserFiltersBuilder, UserFiltersBuilder>(enableInterception)
                .RegisterSingleton<IComputerFiltersBuilder, ComputerFiltersBuilder>(enableInterception)
                .RegisterSingleton<IGroupFiltersBuilder, GroupFiltersBuilder>(enableInterception)
                .RegisterSingleton<IATLinkFiltersBuilder, ATLinkFiltersBuilder>(enableInterception)
                .RegisterSingleton<IIdentityDNLdapFilterBuilder, IdentityDNLdapFilterBuilder>(enableInterception)
                .RegisterSingleton<IIdentitySidLdapFilterBuilder, IdentitySidLdapFilterBuilder>(enableInterception)
                .RegisterSingleton<IIdentityGuidLdapFilterBuilder, IdentityGuidLdapFilterBuilder>(enableInterception)
                .RegisterSingleton<ITombstoneFilterBuilder, TombstoneFilterBuilder>(enableInterception)
                .RegisterSingleton<IGetObjectPreProcessor, GetObjectPreProcessor>(enableInterception)
                .RegisterSingleton<ICommand, GetDirectoryObjectCommand>("Object.Get", enableInterception);

            // Returning the argument rather than a new container keeps every command's
            // registrations in one shared container.
            return container;
        }
    }
}
