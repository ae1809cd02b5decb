/*
 * Creates user accounts under a parent container, one per pipeline record, with a CN-based
 * relative name. Before any record, BeginProcessing turns an optional -Manager identity into a DN
 * stored in the property cache, so all users created in one call share that manager. The order of
 * attribute writes, password setting and commits depends on the connection type: the ARS path sets
 * the password before the single commit, while the plain AD path commits the object first and sets
 * the password afterwards. When a password was given and the last commit succeeded, the account is
 * enabled and committed once more.
 */
using System;
using System.Management.Automation;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.Data;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;
using My = SybeTix.ArsPowerShellSnapIn.StringTable;

namespace SybeTix.ArsPowerShellSnapIn.Cmdlets
{
    [Cmdlet(VerbsCommon.New, "MELLEZOUser", SupportsShouldProcess = true)]
    public class NewUserCmdlet : UserBasedCmdlet
    {
        IdentityParameter _parentIdentity;
        string _name;

        [Parameter(Mandatory = true)]
        [Alias(new[] { "OrganizationalUnit", "OU", "Parent" })]
        [ValidateNotNullOrEmpty]
        public IdentityParameter ParentContainer
        {
            get { return _parentIdentity; }
            set { _parentIdentity = value; }
        }

        [Parameter(Mandatory = true, Position = 0, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        [ValidateNotNullOrEmpty]
        [Alias("n")]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Runs once before pipeline input; without -Manager nothing is resolved and the cache
        /// keeps whatever other parameters put there.
        /// </summary>
        protected override void BeginProcessing()
        {
            base.BeginProcessing();

            if (Manager == null)
                return;

            IIdentityDNResolver resolver = this.GetContainer().Resolve<IIdentityDNResolver>();

            string mgrDN = resolver.GetDN(Manager.Identity, "user");
            // An unresolvable manager ends the whole command with an ObjectNotFound error before
            // any user is created.
            if (mgrDN == null)
            {
                ObjectNotFoundException exp = new ObjectNotFoundException(String.Format(My.E_CANT_RESOLVE_OBJECT, Manager.Value));
                ErrorRecord error = new ErrorRecord(exp, "", ErrorCategory.ObjectNotFound, Manager.Value);
                ThrowTerminatingError(error);
                return;
            }
            SetPropertyValue("manager", mgrDN, true);
        }

        protected override void ProcessRecord()
        {
            ArsConnection con = GetConnection();

            LegacyDirectoryObject parentObject = null;
            // A piped, already bound parent is used as it is; any other identity is resolved
            // through the connection and an unresolved one raises ArgumentException.
            if (_parentIdentity.Format == NameFormat.ArsDirectoryObject)
                parentObject = _parentIdentity.LegacyObject;
            else
            {
                parentObject = con.GetObject(_parentIdentity);
                if (parentObject == null)
                    CommonExceptionHelpers.ThrowOnInvalidIdentity(_parentIdentity.Value);
            }

            // Under -WhatIf or a declined confirmation the record is skipped before any object is
            // added.
            if (!ShouldProcessCreation("user", _name, parentObject.DN))
                return;

            // User RDNs are always CN-based, whereas New-MELLEZOObject looks up the naming attribute
            // in the schema.
            string dn = Utility.DistinguishedName.CreateRDN("CN", _name).ToString();
            IDirectoryObject obj = parentObject.RawObject.AddChildObject(dn, "user");

            // Rebinding through the connection gives the user-specific members used below, such as
            // SetPassword and AccountIsDisabled; the as-cast yields null if the binding is not a
            // LegacyUserObject.
            LegacyUserObject newUser = con.BindToDirectoryEntry(obj) as LegacyUserObject;

            string error = null;
            IEnvironment env = GetEnvironment();

            // The two branches differ in when the password is set relative to the first commit of
            // the new object.
            if (con.Type == ArsConnectionType.ARS)
            {
                // ARS can manage password during object creation
                if (adObjectPasswordWasSet)
                    newUser.SetPassword(adObjectCredentials.Password);

                UpdateAttributes(newUser.DirectoryEntry, true);

                // On the ARS path the password and all cached attributes go out in this one
                // commit; a failure is turned into a warning and nothing is output.
                error = CommitObject(newUser.DirectoryEntry);
                if (error == null)
                {
                    env.HostServices.WriteObject(
                        env.ObjectBuilder.Build(newUser.DN));
                }
                else
                    base.WriteWarning(error);
            }
            else
            {
                // Plain AD can't manage password during object creation
                if (adObjectPasswordWasSet && PropertyCache.Contains("userAccountControl"))
                    UpdateAttributes(newUser.DirectoryEntry, new[] { "userAccountControl" }, true);
                else
                    UpdateAttributes(newUser.DirectoryEntry, true);

                // When a password was given and userAccountControl is cached, only that attribute
                // was written before this commit; otherwise all cached attributes were. This
                // commit goes straight to the object, not through CommitObject, so it returns no
                // error text.
                newUser.CommitChanges();

                if (adObjectPasswordWasSet)
                {
                    // The password is set only once the object exists; userAccountControl from the
                    // cache is written again afterwards and the result goes through CommitObject.
                    newUser.SetPassword(adObjectCredentials.Password);

                    // Reset userAccountControl to overwrite UF_ACCOUNTDISABLE flag that could be erased by SetPassword()
                    if (PropertyCache.Contains("userAccountControl"))
                        AdsiUtility.UpdateAttribute(newUser.DirectoryEntry, "userAccountControl", GetPropertyValue("userAccountControl"), true);

                    error = CommitObject(newUser.DirectoryEntry);

                    if (error == null)
                    {
                        env.HostServices.WriteObject(
                            env.ObjectBuilder.Build(newUser.DN));
                    }
                    else
                        base.WriteWarning(error);
                }
                else
                {
                    // Without a password the object was already committed above, so it is written
                    // out directly.
                    env.HostServices.WriteObject(
                        env.ObjectBuilder.Build(newUser.DN));
                }
            }

            // The account password could be set successfully, but the account 
            // could be left in disabled state in result of invalid user account
            // control settings in -ObjectAttributes parameter value.
            // Doing retry.

            if (adObjectPasswordWasSet && error == null)
            {
                // Reached only when a password was given and the last CommitObject succeeded; the
                // account is forced enabled and committed again, overriding a disabled flag that
                // came from -ObjectAttributes.
                newUser.AccountIsDisabled = false;
                newUser.CommitChanges();
            }

            // Keeps obj reachable until the end so the garbage collector cannot reclaim it while
            // newUser and its entry are still in use.
            GC.KeepAlive(obj);
        }
    }
}
