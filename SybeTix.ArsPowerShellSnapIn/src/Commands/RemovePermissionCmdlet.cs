/*
 * Removes one explicit permission from the discretionary ACL of the object it targets. The
 * security mask is set to the DACL before the security descriptor is read, so only that part is
 * loaded and later committed. A missing descriptor produces a PermissionDenied error record. The
 * permission is then written to the output before the inherited check and before ShouldProcess,
 * and only a confirmed, non-inherited permission is removed and committed.
 */
using System;
using System.DirectoryServices;
using System.Management.Automation;
using SybeTix.ArsPowerShellSnapIn.Data;

namespace SybeTix.ArsPowerShellSnapIn.Commands
{
    /// <summary>
    /// Command to remove permission from object's ACL.
    /// </summary>
    [Cmdlet(VerbsCommon.Remove, "MELLEZOPermission", SupportsShouldProcess = true)]
    public class RemovePermissionCmdlet : AdsiConnectionBasedCmdlet
    {
        private ArsPermission _inputPermission;

        /// <summary>
        /// Permission object.
        /// </summary>
        [Parameter(Mandatory = true, Position = 0, ValueFromPipeline = true)]
        [ValidateNotNullOrEmpty]
        public ArsPermission InputPermission
        {
            get { return _inputPermission; }
            set { _inputPermission = value; }
        }

        protected override void ProcessRecord()
        {
            LegacyDirectoryObject directoryObject = _inputPermission.LegacyTargetObject;
            // This must come before Security is read, since the mask controls which part of the
            // descriptor the entry loads and writes back.
            directoryObject.DirectoryEntry.Options.SecurityMasks = SecurityMasks.Dacl;
            ArsObjectSecurity objectSecurity = directoryObject.Security;
            if (objectSecurity == null)
            {
                ErrorRecord record = new ErrorRecord(new Exception(string.Format("Can't access object security descriptor: '{0}'", directoryObject.Path)),
                                                     null,
                                                     ErrorCategory.PermissionDenied,
                                                     directoryObject);
                WriteError(record);
                return;
            }

            // Emitted before the checks below, so the permission appears in the output even when
            // it is inherited or the user declines.
            WriteObject(_inputPermission);
            // Inherited entries are refused with a warning, and nothing is committed for them.
            if (_inputPermission.Source == PermissionTypeFlags.Inherited)
            {
                WriteWarning("Can't remove inherited permission");
                return;
            }

            if (!ShouldProcess(directoryObject.CanonicalName))
            {
                return;
            }

            objectSecurity.RemovePermission(_inputPermission);
            // The removal lives only in the loaded descriptor until CommitChanges writes it back
            // to the directory.
            directoryObject.CommitChanges();
        }
    }
}
