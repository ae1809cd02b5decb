/*
 * Exposes root DSE values for a directory server as read-only properties, each getter forwarding
 * to the RootDSE object held by the base class. This class stores nothing itself. Domain is the
 * only property that builds a new object: it hands the default naming context to the output object
 * builder and casts the result.
 */
namespace SybeTix.ArsPowerShellSnapIn.UI
{
    using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes;
    using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;

    public class ADDSRootDSEObject : AdRootDSEObject
    {
        /// <summary>
        /// All three dependencies go unchanged to AdRootDSEObject.
        /// </summary>
        public ADDSRootDSEObject(
            SybeTix.ArsPowerShellSnapIn.BusinessLogic.IObjectCache objectInfo,
            SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes.IRootDSEFactory
                rootDSEFactory,
            IOutputObjectBuilder objectBuilder) :
            base(objectInfo, rootDSEFactory, objectBuilder)
        {
        }

        public AdOperationMode DomainControllerFunctionality
        {
            get { return this.RootDSE.DomainControllerFunctionality; }
        }

        public AdOperationMode DomainFunctionality
        {
            get { return this.RootDSE.DomainFunctionality; }
        }

        public AdOperationMode ForestFunctionality
        {
            get { return this.RootDSE.ForestFunctionality; }
        }

        public bool IsGlobalCatalogReady
        {
            get { return this.RootDSE.IsGlobalCatalogReady; }
        }

        public string LdapServiceName
        {
            get { return this.RootDSE.LdapServiceName; }
        }

        public string DefaultNamingContext
        {
            get { return this.RootDSE.DefaultNamingContext; }
        }

        /// <summary>
        /// Alias of DefaultNamingContext; both return the same string from the same lookup.
        /// </summary>
        public string DefaultNamingContextDN
        {
            get { return this.DefaultNamingContext; }
        }

        public DomainDNSObject Domain
        {
            // Each read calls Build again, so two reads can give two distinct objects; the cast
            // throws InvalidCastException if Build returns another type, while a null result
            // passes through as null.
            get { return (DomainDNSObject) this.ObjectBuilder.Build(this.DefaultNamingContext); }
        }

        public string RootDomainNamingContext
        {
            get { return this.RootDSE.RootDomainNamingContext; }
        }
    }
}
