/*
 * Creates one directory object of any schema class under a parent container for each pipeline
 * record. The parent is either a piped, already bound object or an identity resolved through the
 * current connection. The class is checked against the connection's schema, and the relative name
 * is built from a naming attribute and -Name. Attributes gathered in the base property cache are
 * then applied and committed, and the new object is rebuilt from its DN and written out. A failed
 * commit becomes a warning, not a terminating error.
 */
using System;
using System.Management.Automation;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.Data;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;
using My = SybeTix.ArsPowerShellSnapIn.StringTable;

namespace SybeTix.ArsPowerShellSnapIn.Cmdlets
{
    [Cmdlet(VerbsCommon.New, "MELLEZOObject", SupportsShouldProcess = true)]
    public class NewObjectCmdlet : AdsiPropertyCacheBasedCmdlet
    {
        IdentityParameter _parentIdentity;
        string _objectClass;
        string _name;
        string _namingProperty;

        [Parameter(Mandatory = true, ValueFromPipelineByPropertyName=true)]
        [Alias(new[] { "OrganizationalUnit", "OU", "Parent" })]
        [ValidateNotNullOrEmpty]
        public IdentityParameter ParentContainer
        {
            get { return _parentIdentity; }
            set { _parentIdentity = value; }
        }

        [Parameter(Mandatory = true, Position = 0, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        [Alias("n")]
        [ValidateNotNullOrEmpty]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        [Parameter(Mandatory = true)]
        [Alias("ty")]
        [ValidateNotNullOrEmpty]
        public string Type
        {
            get { return _objectClass; }
            set { _objectClass = value; }
        }

        [Parameter]
        [Alias("np")]
        [ValidateNotNullOrEmpty]
        public string NamingProperty
        {
            get { return _namingProperty; }
            set { _namingProperty = value; }
        }

        protected override void ProcessRecord()
        {
            ArsConnection con = GetConnection();

            LegacyDirectoryObject parentObject = null;
            // A parent piped in as a bound directory object is used as it is; any other identity
            // format is resolved through the connection, and an unresolved one makes
            // ThrowOnInvalidIdentity raise ArgumentException.
            if (_parentIdentity.Format == NameFormat.ArsDirectoryObject)
                parentObject = _parentIdentity.LegacyObject;
            else
            {
                parentObject = con.GetObject(_parentIdentity);
                if (parentObject == null)
                    CommonExceptionHelpers.ThrowOnInvalidIdentity(_parentIdentity.Value);
            }

            // The class check comes before ShouldProcess, so an unknown -Type fails even under
            // -WhatIf and before anything is created.
            ArsClassObject classObject = con.Schema.GetClassObject(_objectClass);
            if (classObject == null)
            {
                string requestedObjectClassError = String.Format("Invalid class name specified: {0}", _objectClass);
                throw new System.Exception(requestedObjectClassError);
            }

            // ShouldProcessCreation sees the class, name and parent DN; returning here skips this
            // record with no output.
            if (!ShouldProcessCreation(_objectClass, _name, parentObject.DN))
                return;

            string namingProperty = null;

            // Without -NamingProperty the first naming attribute from the directory's class schema
            // is used; for example, if the schema lists ou first, Type organizationalUnit with
            // Name Sales gives the RDN ou=Sales.
            if (_namingProperty != null)
                namingProperty = _namingProperty;
            else
            {
                IClassSchema classSchema = ((ISchemaCache)con.Directory).GetClassSchema(_objectClass);
                namingProperty = classSchema.NamingAttributes[0];
            }


            string dn = Utility.DistinguishedName.CreateRDN(namingProperty, _name).ToString();

            // The child is added under the parent, cached attributes are applied to its
            // DirectoryEntry, and the whole object is committed in one step.
            IDirectoryObject obj = parentObject.RawObject.AddChildObject(dn, _objectClass);
            UpdateAttributes(obj.DirectoryEntry, true);
            // CommitObject returns null on success or an error text; on failure the text becomes a
            // warning and no object is written.
            string error = CommitObject(obj.DirectoryEntry);
            if (error == null)
            {
                IEnvironment env = GetEnvironment();

                // Build takes a DN, so the new object's ADsPath is reduced to its DN first.
                string objDn = Utility.AdsPath.GetDN(obj.Path); 

                env.HostServices.WriteObject(
                    env.ObjectBuilder.Build(objDn));
            }
            else
                base.WriteWarning(error);

            // Keeps obj reachable up to this point so the garbage collector cannot reclaim it
            // while its DirectoryEntry is still in use above.
            GC.KeepAlive(obj);
        }
    }



}
