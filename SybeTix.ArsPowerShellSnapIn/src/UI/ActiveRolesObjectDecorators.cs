using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;
using SybeTix.ArsPowerShellSnapIn.Interop;
using SybeTix.ArsPowerShellSnapIn.Utility;

namespace SybeTix.ArsPowerShellSnapIn.UI 
{
    using System.DirectoryServices;
    using System.Management.Automation;
    using System.Security;
    /// <summary>
    /// Base class for all ARS used AD decorators
    /// </summary>
    public class GenericActiveRolesObject : GenericDirectoryObject
    {
        #region Constructors

        /// <summary>
        /// Constructor for GenericActiveRolesObject
        /// </summary>
        /// <param name="objectInfo">Cached object retrieved.</param>
        /// <param name="classFactory">Factory used to create objects</param>
        /// <param name="objectBuilder">Builder used to create output object.</param>
        public GenericActiveRolesObject(
            IObjectCache objectInfo,
            IClassFactory classFactory,
            IOutputObjectBuilder objectBuilder)
            : base(objectInfo, classFactory, objectBuilder)
        {
        }

        #endregion
    }

    /// <summary>
    /// ARS WorkflowDefinition class
    /// </summary>
    public class WorkflowDefinitionObject : GenericActiveRolesObject
    {
        /// <summary>
        /// Constructor for WorkflowDefinitionObject
        /// </summary>
        /// <param name="objectInfo">Cached object information.</param>
        /// <param name="classFactory">Factory used to create objects.</param>
        /// <param name="objectBuilder">Builder used to create output object.</param>
        public WorkflowDefinitionObject(
            IObjectCache objectInfo,
            IClassFactory classFactory,
            IOutputObjectBuilder objectBuilder)
            : base(objectInfo, classFactory, objectBuilder)
        {
        } 
    }

    /// <summary>
    /// AD RootDSE class
    /// </summary>
    public class AdRootDSEObject : RootDSEObject
    {
        /// <summary>
        /// Constructor for AdRootDSEObject
        /// </summary>
        /// <param name="objectInfo">Cached object information.</param>
        /// <param name="rootDSEFactory">Factory used to create objects.</param>
        /// <param name="objectBuilder">Builder used to create output object.</param>
        public AdRootDSEObject(
            IObjectCache objectInfo,
            IRootDSEFactory rootDSEFactory,
            IOutputObjectBuilder objectBuilder)
            : base(objectInfo, rootDSEFactory, objectBuilder)
        {
        }

        #region Public Properties

        /// <summary>
        /// Returns the DS service name set on the domain controller.
        /// </summary>
        public string DsServiceName
        {
            // These getters read through the RootDSE member of the base class and keep no copy
            // here. ADLDSRootDSEObject inherits them unchanged, so directory and lightweight
            // directory root entries show the same members.
            get { return RootDSE.DsServiceName; }
        }

        /// <summary>
        /// Returns true if the directory server is current with replication.
        /// </summary>
        public bool IsSynchronized
        {
            get { return RootDSE.IsSynchronized; }
        }

        /// <summary>
        /// Returns the host name of the LDAP server as shown in DNS.
        /// </summary>
        public string ServerName
        {
            get { return RootDSE.ServerName; }
        }

        /// <summary>
        /// Returns a list of object identifiers of all of the supported 
        /// capabilities that the LDAP server provides.
        /// </summary>
        public string[] SupportedCapabilities
        {
            // Entries are object identifiers in dotted-decimal text. Test for a capability by
            // exact string match.
            get { return RootDSE.SupportedCapabilities; }
        }

        /// <summary>
        /// Returns a list of object identifiers of all of the supported 
        /// controls that the LDAP server provides.
        /// </summary>
        public string[] SupportedControl
        {
            // Also dotted-decimal identifier strings. A control is supported only if its
            // identifier appears here verbatim.
            get { return RootDSE.SupportedControl; }
        }

        /// <summary>
        /// Returns a list of names of the supported LDAP policies.
        /// </summary>
        public string[] SupportedLDAPPolicies
        {
            // Returns policy names only, such as MaxPageSize. This property does not expose the
            // limit values.
            get { return RootDSE.SupportedLDAPPolicies; }
        }

        /// <summary>
        /// Returns a list of integers of the LDAP versions that the server supports.
        /// </summary>
        public string[] SupportedLDAPVersion
        {
            // Despite being integers on the server, the versions come back as strings such as "3".
            // Callers must parse them before comparing numerically.
            get { return RootDSE.SupportedLDAPVersion; }
        }

        /// <summary>
        /// Returns a list of Security Service Provider Interface (SSPI) mechanisms 
        /// that the LDAP server supports.
        /// </summary>
        public string[] SupportedSASLMechanisms
        {
            get { return RootDSE.SupportedSASLMechanisms; }
        }

        #endregion
    }

    /// <summary>
    /// AD LDS RootDSE class
    /// </summary>
    public class ADLDSRootDSEObject : AdRootDSEObject
    {
        /// <summary>
        /// Constructor for ADLDSRootDSEObject
        /// </summary>
        /// <param name="objectInfo">Cached object information.</param>
        /// <param name="rootDSEFactory">Factory used to create objects.</param>
        /// <param name="objectBuilder">Builder used to create output object.</param>
        public ADLDSRootDSEObject(
            IObjectCache objectInfo,
            IRootDSEFactory rootDSEFactory,
            IOutputObjectBuilder objectBuilder)
            : base(objectInfo, rootDSEFactory, objectBuilder)
        {
        }
    }
}
