/*
 * Restores deleted directory objects piped in as TargetObject by moving their tombstones into the
 * LostAndFound container under the default search context. BeginProcessing runs the environment
 * check Requires.NoActiveRoles before any record is handled. ProcessRecord skips objects whose
 * cached data is not marked deleted, then RestoreFromTombstone sends one LDAP modify that clears
 * isDeleted and sets a new distinguished name. Each restored object is rebuilt from its new DN and
 * written to the pipeline, and failures become warnings.
 */
using System;
using System.Management.Automation;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.Data;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;
using SybeTix.ArsPowerShellSnapIn.Utility;
using System.DirectoryServices.Protocols;

namespace SybeTix.ArsPowerShellSnapIn.Cmdlets
{
    /// <summary>
    ///     Restores deleted objects.
    /// </summary>
    [Cmdlet(VerbsData.Restore, "MELLEZODeletedObject", SupportsShouldProcess = true)]
    public class RestoreObjectCmdlet : AdsiConnectionBasedCmdlet
    {
        private ArsDirectoryObject _targetObject;

        /// <summary>
        ///     LegacyObject that must be restored.
        /// </summary>
        [Parameter(Mandatory = true, ValueFromPipeline = true)]
        [ValidateNotNull]
        public ArsDirectoryObject TargetObject {
            get { return _targetObject; }
            set { _targetObject = value; }
        }

        /// <summary>
        ///     Prepares the cmdlet for operation.
        /// </summary>
        protected override void BeginProcessing()
        {
            base.BeginProcessing();

            var env = GetEnvironment();
            env.Requires.NoActiveRoles();
        }

        /// <summary>
        ///     Processes the provided collection of itens and outputs all 
        ///     the object found in the directory.
        /// </summary>
        protected override void ProcessRecord()
        {
            var env = GetEnvironment();

            // The deletion flag is read from the object's cached properties, not from a new
            // directory query.
            var deleted = env.ClassFactory.GetTop(_targetObject.Cache);

            if (!deleted.IsDeleted)
            {
                env.HostServices.WriteWarning(
                    string.Format("LegacyObject '{0}' is not deleted.", _targetObject.DN));
                return;
            }

            // Example: with default context "DC=corp,DC=local" the destination is
            // "CN=LostAndFound,DC=corp,DC=local".
            var destinationDN = "CN=LostAndFound," + env.DirectoryInfo.DefaultSearchContext;
            try
            {
                var newLocation = RestoreFromTombstone(env.Directory, _targetObject.DN, destinationDN);
                WriteObject(env.ObjectBuilder.Build(newLocation));
            }
            catch (Exception e)
            {
                // Any exception, including the one thrown for a failed result code, becomes a
                // warning, so the remaining pipeline objects are still processed.
                WriteWarning(string.Format("Can't restore object '{0}'. Error: '{1}'", _targetObject.DN, e.Message));
            }
        }

        private static string RestoreFromTombstone(IDirectory directory, string sourceDN, string targetContainerDN)
        {
            var rdn = DistinguishedName.GetRdn(sourceDN);
            // Everything from the first "\0A" onward is cut off, so "CN=Report\0A..." becomes
            // "CN=Report". If the sequence is absent, IndexOf returns -1 and Remove throws, which
            // ProcessRecord reports as a warning.
            var index = rdn.IndexOf("\\0A");
            rdn = rdn.Remove(index);
            var targetDN = rdn + "," + targetContainerDN;

            using (var link = directory.GetConnection())
            {
                link.Bind();
                link.SessionOptions.ProtocolVersion = 3;

                var clearIsDeleted = new DirectoryAttributeModification()
                {
                    Name = "isDeleted",
                    Operation = DirectoryAttributeOperation.Delete
                };

                var setDestinationDN = new DirectoryAttributeModification()
                {
                    Name = "distinguishedName",
                    Operation = DirectoryAttributeOperation.Replace
                };
                setDestinationDN.Add(targetDN);

                // Both modifications go in one request, so the directory applies them together.
                var modifyRequest = new ModifyRequest(sourceDN, clearIsDeleted, setDestinationDN);
                // ShowDeletedControl lets the request address the object by its tombstone DN.
                modifyRequest.Controls.Add(new ShowDeletedControl());

                var restorResponse = (ModifyResponse)link.SendRequest(modifyRequest);

                // The new DN is returned only when the directory reports success.
                if (restorResponse.ResultCode != ResultCode.Success)
                {
                    throw new Exception(restorResponse.ErrorMessage);
                }
            }

            return targetDN;
        }
    }
}
