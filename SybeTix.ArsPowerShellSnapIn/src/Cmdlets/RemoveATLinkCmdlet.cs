/*
 * Deletes one access template link. The link comes either from an identity that already carries a
 * bound link object or from a name search under the connection's link container. Predefined links
 * are skipped with a warning before any confirmation prompt, and the deletion does not include the
 * subtree.
 */
using System.DirectoryServices;
using System.Management.Automation;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.Common;
using SybeTix.ArsPowerShellSnapIn.Data;

namespace SybeTix.ArsPowerShellSnapIn.Cmdlets
{
    [Cmdlet(VerbsCommon.Remove, "QARSAccessTemplateLink", SupportsShouldProcess = true)]
    public class RemoveATLinkCmdlet : AdsiConnectionBasedCmdlet
    {
        private IdentityParameter _targetIdentity;

        [Parameter(Mandatory = true, Position = 0, ValueFromPipeline = true)]
        [ValidateNotNullOrEmpty]
        public IdentityParameter Identity
        {
            get { return _targetIdentity; }
            set { _targetIdentity = value; }
        }

        private ArsATLinkObject _ResolveTargetObject(ArsServerConnection connection)
        {
            var getPreferences = ArsGetPreferences.Default;
            // Searches the subtree of the link container for edsACE objects, matching a plain
            // value against name.
            getPreferences.ObjectType = "edsACE";
            getPreferences.DefaultSearchAttribute = "name";
            getPreferences.Search.SearchRoot = IdentityParameter.FromObject(connection.ATLinksContainer);
            getPreferences.Search.SearchScope = SearchScope.Subtree;
            return connection.GetObject<ArsATLinkObject>(_targetIdentity, getPreferences);
        }

        protected override void ProcessRecord()
        {
            var connection = GetConnection() as ArsServerConnection;
            if (connection == null)
                throw new System.Exception("This cmdlet requires a connection to the ActiveRoles Server Administration Service, so the Proxy parameter must be used to establish the connection.");

            ArsATLinkObject dirObject = null;
            // An identity in ArsDirectoryObject format already carries the object, so no search is
            // made; if that object is not an ArsATLinkObject the cast yields null and is handled
            // like a failed lookup.
            if (_targetIdentity.Format != NameFormat.ArsDirectoryObject)
            {
                dirObject = _ResolveTargetObject(connection);
            }
            else
            {
                dirObject = _targetIdentity.LegacyObject as ArsATLinkObject;
            }

            if (dirObject == null)
                CommonExceptionHelpers.ThrowOnInvalidIdentity(_targetIdentity.Value);

            // Predefined links return early with a warning, so ShouldProcess and DeleteObject are
            // never reached for them.
            if (dirObject.Predefined)
            {
                WriteWarning(string.Format("LegacyObject '{0}' is predefined and can't be removed.", dirObject.Name));
                return;
            }

            if (!ShouldProcess(dirObject.Name)) return;

            DeleteObject(dirObject, false);
        }
    }
}
