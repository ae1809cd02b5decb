/*
 * Creates an access template link object in the link container of an ArsServerConnection, tying
 * together a directory object, a trustee and an access template. Optional attribute parameters are
 * gathered into a property cache as they bind. ProcessRecord applies the cached attributes to the
 * new object before setting the three link targets and committing. All three identities are
 * resolved before the ShouldProcess prompt, so an unknown identity is reported even when the
 * creation would only be previewed. On success the created object is rebuilt by DN and written
 * out; when the commit returns a message, only a warning is written.
 */
using System;
using System.DirectoryServices;
using System.Management.Automation;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.Common;
using SybeTix.ArsPowerShellSnapIn.Data;
using SybeTix.ArsPowerShellSnapIn.Utility;

namespace SybeTix.ArsPowerShellSnapIn.Cmdlets
{
    [Cmdlet(VerbsCommon.New, "QARSAccessTemplateLink", SupportsShouldProcess = true)]
    public class NewATLinkCmdlet : AdsiConnectionBasedCmdlet
    {
        /// <summary>
        /// Holds values set through the attribute parameters below, keyed by directory attribute
        /// name, and is applied to the new object in one call in ProcessRecord.
        /// </summary>
        private ArsPropertyCollection _propertyCache = new ArsPropertyCollection();
        private string _name;
        private IdentityParameter _directoryObjectIdentity;
        private IdentityParameter _trusteeIdentity;
        private IdentityParameter _accessTemplateIdentity;

        [Parameter(Position = 0)]
        [ValidateNotNullOrEmpty]
        [Alias("n")]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        [Parameter]
        [Alias("oa", "attr")]
        public object ObjectAttributes
        {
            get
            {
                return null;
            }
            set
            {
                // Whatever is passed here is merged into the same cache in one batch, alongside
                // values from the individual attribute parameters.
                _propertyCache.BatchSet(value);
            }
        }

        [Parameter(Mandatory = true)]
        [ValidateNotNull]
        public IdentityParameter AccessTemplate
        {
            get { return _accessTemplateIdentity; }
            set { _accessTemplateIdentity = value; }
        }

        [Parameter(Mandatory = true, ValueFromPipeline = true)]
        [ValidateNotNull]
        public IdentityParameter DirectoryObject
        {
            get { return _directoryObjectIdentity; }
            set { _directoryObjectIdentity = value; }
        }

        [Parameter(Mandatory = true)]
        [ValidateNotNull]
        public IdentityParameter Trustee
        {
            get { return _trusteeIdentity; }
            set { _trusteeIdentity = value; }
        }

        [Parameter]
        public string Description
        {
            get
            {
                // Description and the properties below keep no fields of their own; they store
                // into and read from the cache under their directory attribute names.
                return (string)_GetAttributeValue("description");
            }
            set
            {
                _SetAttributeValue("description", value);
            }
        }

        [Parameter]
        public ATLinkFlags AppliedTo
        {
            get
            {
                return (ATLinkFlags)(int)_GetAttributeValue("edsaLinkFlags");
            }
            set
            {
                // The flags enum is stored as its int value, and the getter converts back from
                // int.
                _SetAttributeValue("edsaLinkFlags", (int)value);
            }
        }

        [Parameter]
        public bool SynchronizedToAD
        {
            get
            {
                return (bool)_GetAttributeValue("edsaIsSynchronizedWithAD");
            }
            set
            {
                _SetAttributeValue("edsaIsSynchronizedWithAD", value);
            }
        }

        [Parameter]
        public SwitchParameter Disabled
        {
            set
            {
                // Setting the switch stores true under edsaLinkDisabled.
                _SetAttributeValue("edsaLinkDisabled", true);
            }
        }

        private void _SetAttributeValue(string attributeName, object value)
        {
            _propertyCache.SetExplicit(attributeName, value);
        }

        private object _GetAttributeValue(string attributeName)
        {
            return _propertyCache.Get(attributeName);
        }

        private LegacyDirectoryObject _ResolveDirectoryObject(ArsServerConnection connection)
        {
            var dirObject = connection.GetObject(_directoryObjectIdentity);
            if (dirObject == null)
                CommonExceptionHelpers.ThrowOnInvalidIdentity(_directoryObjectIdentity.Value);
            return dirObject;
        }

        private ArsSecurityPrincipalObject _ResolveTrustee(ArsServerConnection connection)
        {
            var trusteeObject = connection.GetObject<ArsSecurityPrincipalObject>(_trusteeIdentity);
            if (trusteeObject == null)
                CommonExceptionHelpers.ThrowOnInvalidIdentity(_trusteeIdentity.Value);
            return trusteeObject;
        }

        private ArsAccessTemplateObject _ResolveAccessTemplate(ArsServerConnection connection)
        {
            var getPreferences = ArsGetPreferences.Default;
            // The lookup is narrowed to access template objects in the subtree of the connection's
            // access templates container, and a plain value is matched against name.
            getPreferences.ObjectType = "edsAccessTemplate";
            getPreferences.DefaultSearchAttribute = "name";
            getPreferences.Search.SearchRoot = IdentityParameter.FromObject(connection.AccessTemplatesContainer);
            getPreferences.Search.SearchScope = SearchScope.Subtree;
            var accessTemplateObject = connection.GetObject<ArsAccessTemplateObject>(_accessTemplateIdentity, getPreferences);
            if (accessTemplateObject == null)
                CommonExceptionHelpers.ThrowOnInvalidIdentity(_accessTemplateIdentity.Value);
            return accessTemplateObject;
        }

        protected override void ProcessRecord()
        {
            var connection = GetConnection() as ArsServerConnection;
            // Any other connection type ends the record with an exception before anything is
            // resolved or created.
            if (connection == null)
                throw new Exception("This cmdlet requires a connection to the ActiveRoles Server Administration Service, so the Proxy parameter must be used to establish the connection.");

            var atLinksContainer = connection.ATLinksContainer;
            var dirObject = _ResolveDirectoryObject(connection);
            var trustee = _ResolveTrustee(connection);
            var atObject = _ResolveAccessTemplate(connection);

            if (!ShouldProcessCreation("edsACE", _name, atLinksContainer.DN))
                return;

            // Without a Name the RDN is CN= followed by a freshly generated GUID string, so
            // unnamed links still get a distinct RDN.
            var rdn = _name != null
                          ? DistinguishedName.CreateRDN("CN", _name).ToString()
                          : DistinguishedName.CreateRDN("CN", Guid.NewGuid().ToString()).ToString();

            // The child is created under the link container and then bound as an ArsATLinkObject
            // so its typed properties can be set.
            var nativeObject = atLinksContainer.RawObject.AddChildObject(rdn, "edsACE");
            var dircObject = connection.BindToDirectoryEntry(nativeObject) as ArsATLinkObject;

            // Cached attributes are applied first, then the three link targets, all before the
            // single commit below.
            dircObject.UpdateAttributes(_propertyCache, true);
            dircObject.AccessTemplate = atObject;
            dircObject.DirectoryObject = dirObject;
            dircObject.Trustee = trustee;

            var errorMessage = CommitObject(dircObject.DirectoryEntry);
            if (errorMessage != null)
            {
                WriteWarning(errorMessage);
            }
            else
            {
                var environment = GetEnvironment();
                // On success the output object is built anew from the DN through the environment's
                // object builder rather than being the bound object itself.
                environment.HostServices.WriteObject(environment.ObjectBuilder.Build(dircObject.DN));
            }
            // Keeps the native object reachable until the commit and output are done.
            GC.KeepAlive(nativeObject);
        }
    }
}
