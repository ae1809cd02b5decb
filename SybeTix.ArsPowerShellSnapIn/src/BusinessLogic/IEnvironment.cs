/*
 * Declares a single interface that gathers a command's directory access, identity resolvers,
 * schema, settings, factories and query helpers behind one object. Code that holds an IEnvironment
 * can reach each of these services without receiving them separately. Every member is a getter
 * only, so the interface itself exposes no way to replace a service.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
    using DirectoryAccess;
    using Directory.Classes;
    using Filtering;
    using Services;
    using Services.ASQ;

    /// <summary>
    /// Groups the directory services a command needs.
    /// </summary>
    public interface IEnvironment
    {
        IDirectory Directory { get; }
        IDirectoryInfo DirectoryInfo { get; }
        IIdentityDNResolver DNResolver { get; }
        IIdentityGuidResolver GuidResolver { get; }
        IIdentitySidResolver SidResolver { get; }
        IHostServices HostServices { get; }
        IDefaultSettings DefaultSettings { get; }
        ISchema Schema { get; }
        IClassFactory ClassFactory { get; }
        IObjectServices ObjectServices { get; }
        /// <summary>
        /// The member is named Requires, not after its type IRequirementsValidator.
        /// </summary>
        IRequirementsValidator Requires { get; }
        IObjectCacheBuilder ObjectCacheBuilder { get; }
        IObjectFactory ObjectFactory { get; }
        /// <summary>
        /// The member is named ObjectBuilder while its type is IOutputObjectBuilder. It is a
        /// separate member from ObjectFactory on the line above.
        /// </summary>
        IOutputObjectBuilder ObjectBuilder { get; }
        IMultiValueAttributeReader AttributeReader { get; }
        IAttributeScopeQuery AttributeScopeQuery { get; }
        ITypeFilterBuilder TypeFilterBuilder { get; }
    }
}
