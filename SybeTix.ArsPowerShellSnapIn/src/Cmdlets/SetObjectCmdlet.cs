/*
 * Writes the attributes gathered in the base property cache to an existing object resolved from
 * -Identity, after ShouldProcess confirmation on its DN. The commit result decides whether the
 * object is rebuilt from its DN and written out or a warning is shown.
 */
using System.Management.Automation;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.Data;
using My = SybeTix.ArsPowerShellSnapIn.StringTable;

namespace SybeTix.ArsPowerShellSnapIn.Cmdlets
{
    [Cmdlet(VerbsCommon.Set, "MELLEZOObject", SupportsShouldProcess = true)]
    public class SetObjectCmdlet : AdsiPropertyCacheBasedCmdlet
    {
        IdentityParameter _identity;

        [ValidateNotNullOrEmpty]
        [Parameter(Position = 0, ValueFromPipeline = true)]
        public IdentityParameter Identity
        {
            get { return _identity; }
            set { _identity = value; }
        }

        protected override void ProcessRecord()
        {
            ArsConnection con = GetConnection();

            LegacyDirectoryObject obj = con.GetObject(_identity);
            // An identity that does not resolve raises ArgumentException before ShouldProcess, so
            // it also fails under -WhatIf.
            if (obj == null)
                CommonExceptionHelpers.ThrowOnInvalidIdentity(Identity.Value);

            if (!ShouldProcess(obj.DN))
                return;

            // Unlike the creation cmdlets, which pass true, this call passes false.
            UpdateAttributes(obj.DirectoryEntry, false);

            // CommitObject returns null on success; otherwise its text becomes a warning and
            // nothing is output.
            string error = CommitObject(obj.DirectoryEntry);
            if (error == null)
            {
                IEnvironment env = GetEnvironment();

                env.HostServices.WriteObject(
                    env.ObjectBuilder.Build(obj.DN));
            }
            else
                base.WriteWarning(error);
        }
    }
}
