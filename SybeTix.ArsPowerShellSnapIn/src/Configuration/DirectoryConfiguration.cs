/*
 * Registers the snap-in's directory services in a Unity container, mostly as singletons whose
 * interception is controlled by one flag. The rootDSE is built eagerly from two of the newly
 * registered factories and stored as a fixed instance. The remaining types are registered as
 * factory lambdas through nested RegisterFactory calls. Because C# evaluates arguments first, the
 * innermost registration (IDirectoryInfo) happens first and IMembershipFilterFactory happens last.
 * These lambdas run only when their type is resolved, so IDirectory and IServiceLocator must be
 * resolvable by then. When the membership filter lambda runs, an ADAM server type yields
 * AdamMembershipFilterFactory and any other server type yields AdMembershipFilterFactory.
 */
using System.Configuration;

using Microsoft.Practices.Unity;
using SybeTix.ArsPowerShellSnapIn;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Actions;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.CrossDomain;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.ObjectCache;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Schema;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

using IDirectoryInfo = SybeTix.ArsPowerShellSnapIn.BusinessLogic.IDirectoryInfo;
using IDirectoryInfoFactory = SybeTix.ArsPowerShellSnapIn.BusinessLogic.IDirectoryInfoFactory;

namespace SybeTix.ArsPowerShellSnapIn.Configuration
{
    /// <summary>
    /// Contains the directory configurations of the snap-in.
    /// </summary>
    internal static class DirectoryConfiguration
    {
        /// <summary>
        /// The enableInterception flag is passed to most singleton registrations below. The two
        /// concrete lookup types get no interception argument, and IDefaultSettings always gets
        /// false.
        /// </summary>
        public static IUnityContainer Configure(IUnityContainer container, bool enableInterception)
        {
            container.RegisterSingleton<IInactiveAccountsFilterBuilder, InactiveAccountsFilterBuilder>(
                enableInterception);
            container.RegisterSingleton<IInactiveAccountsConfigBuilder, InactiveAccountsConfigBuilder>(
                enableInterception);
            container.RegisterSingleton<IConfirmationManager, ConfirmationManager>(enableInterception);
            container.RegisterSingleton<IDirectoryExtensions, DirectoryExtensions>(enableInterception);
            // ObjectLookup and AdamLookup are registered under their concrete class types rather
            // than an interface, so consumers resolve them by class.
            container.RegisterSingleton<ObjectLookup>();
            container.RegisterSingleton<AdamLookup>();
            container.RegisterSingleton<ILookupSearcher, LookupSearcher>(enableInterception);
            container.RegisterSingleton<IAttributeTypeChecker, SnapInSettingsTypeChecker>(enableInterception);
            container.RegisterSingleton<ISchema, DirectorySchema>(enableInterception);

            container.RegisterSingleton<ITypeFilterBuilder, TypeFilterBuilder>(enableInterception);
            container.RegisterSingleton<ILookupFactory, LookupFactory>(enableInterception);
            container.RegisterSingleton<IObjectCacheBuilder, ObjectCacheBuilder>(enableInterception);
            container.RegisterSingleton<IMultiValueAttributeReader, MultiValueAttributeReader>(enableInterception);
            container.RegisterSingleton<IOutputObjectBuilder, OutputObjectBuilder>(enableInterception);
            container.RegisterSingleton<IObjectFactory, OutputObjectFactory>(enableInterception);
            container.RegisterSingleton<IClassFactory, ClassFactory>(enableInterception);
            container.RegisterSingleton<IIdentityGuidResolver, IdentityGuidResolver>(enableInterception);
            container.RegisterSingleton<IIdentitySidResolver, IdentitySidResolver>(enableInterception);
            container.RegisterSingleton<IIdentityDNResolver, IdentityResolver>(enableInterception);
            container.RegisterSingleton<IRequirementsValidator, RequirementsValidator>(enableInterception);
            container.RegisterSingleton<IDirectoryInfoFactory, DirectoryInfoFactory>(enableInterception);
            // DefaultSettings backs four interfaces. Only the IDefaultSettings registration passes
            // a literal false, which turns interception off for that interface whatever the flag
            // says.
            container.RegisterSingleton<IDefaultAttributes, DefaultSettings>(enableInterception);
            container.RegisterSingleton<IDefaultOutputSettings, DefaultSettings>(enableInterception);
            container.RegisterSingleton<IDefaultSearchSettings, DefaultSettings>(enableInterception);
            container.RegisterSingleton<IDefaultSettings, DefaultSettings>(false);
            container.RegisterSingleton<IRootDSEFactory, RootDSEFactory>(enableInterception);
            container.RegisterSingleton<IAttributeFactory, AttributeFactory>(enableInterception);
            container.RegisterSingleton<IAttributeCacheFactory, AttributeCacheFactory>(enableInterception);
            container.RegisterSingleton<IObjectCacheFactory, ObjectCacheFactory>(enableInterception);
            container.RegisterSingleton<IActionFactory, ActionFactory>(enableInterception);
            container.RegisterSingleton<IFSPLookup, FSPLookup>(enableInterception);

            // These resolves run immediately, during configuration. IObjectCacheFactory and
            // IRootDSEFactory, and anything they depend on, must therefore be registered above
            // this point. The cache created here is named "rootDSE" and is handed straight to the
            // rootDSE factory.
            var objectCache = container.Resolve<IObjectCacheFactory>().Create("rootDSE");
            var rootDse = container.Resolve<IRootDSEFactory>().Create(objectCache);
            // Registering the built object as an instance means every later resolve of IRootDSE
            // returns this same object instead of creating a new one.
            container.RegisterInstance<IRootDSE>(rootDse);

            // IAttributeScopeQuery2
            UnityExtension.RegisterFactory<IAttributeScopeQuery2>(
                container.RegisterSingleton<IAttributeScopeQueryFactory, AttributeScopeQueryFactory>(enableInterception),
                c => c.Resolve<IAttributeScopeQueryFactory>().Create(c.Resolve<IDirectory>()));

            // Factory Method for MembershipFilterFactory
            UnityExtension.RegisterFactory<IMembershipFilterFactory>(
                UnityExtension.RegisterFactory<IAccountFiltersFactory>(
                    UnityExtension.RegisterFactory<IObjectServices>(
                        UnityExtension.RegisterFactory<ILookup>(
                            UnityExtension.RegisterFactory<IDirectoryInfo>(
                                container,
                                c => c.Resolve<IDirectoryInfoFactory>().Create(c.Resolve<IServiceLocator>())),
                            c => c.Resolve<ILookupFactory>().Create(c.Resolve<IServiceLocator>())),
                        c =>
                            ObjectServices.Create(c.Resolve<IDirectory>(), c.Resolve<BusinessLogic.IDirectoryInfo>())),
                    c =>
                        AccountFiltersFactory.Create(c.Resolve<IDirectory>())),
                c => container.Resolve<IDirectory>().ServerType == ServerType.ADAM
                    ? (IMembershipFilterFactory) new AdamMembershipFilterFactory()
                    : new AdMembershipFilterFactory());
            // The same container that was passed in is returned, so a caller can chain further
            // configuration on it.
            return container;
        }
    }
}
