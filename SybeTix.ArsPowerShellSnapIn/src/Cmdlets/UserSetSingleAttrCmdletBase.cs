/*
 * Template for cmdlets that change one aspect of a user. ProcessRecord resolves the identity to an
 * object cache, wraps it as a user class and rejects any objectClass other than user. After
 * confirmation it calls the subclass's ModifyUser, saves the cache and writes a fresh object built
 * from that cache. Failures are written as non-terminating errors, so the remaining pipeline
 * records are still processed.
 */
using System;
using System.IO;
using System.Management.Automation;
using Microsoft.Practices.Unity;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;
using SybeTix.ArsPowerShellSnapIn.Interop;
using SybeTix.ArsPowerShellSnapIn.Data;
using SybeTix.ArsPowerShellSnapIn.Commands;

namespace SybeTix.ArsPowerShellSnapIn.Cmdlets
{
    public abstract class UserSetSingleAttrCmdletBase : AdsiConnectionBasedCmdlet
    {
        private IdentityParameter _identity;

        [Parameter(Position = 0, ValueFromPipeline = true)]
        [ValidateNotNullOrEmpty]
        public IdentityParameter Identity
        {
            get { return _identity; }
            set { _identity = value; }
        }

        protected override void ProcessRecord()
        {
            // Resolve input identity to object cache whether it is a dn, recognized name, legacy ars object, or cache
            IObjectCache cache;
            // A piped directory object reuses its own cache; any other identity is resolved to a
            // DN with the class hint user, and a new cache is built from it.
            if (_identity.Format == NameFormat.ArsDirectoryObject)
            {
                cache = _identity.Object.Cache;
            }
            else
            {
                string dn = GetContainer().Resolve<IIdentityDNResolver>().GetDN(_identity.Identity, "user");
                // An unresolvable identity produces an ObjectNotFound error for this record only
                // and makes no change.
                if (dn == null)
                {
                    string msg = string.Format(StringTable.E_CANT_RESOLVE_OBJECT, _identity.Value);
                    Exception ex = new ObjectNotFoundException(msg);
                    ErrorRecord record = new ErrorRecord(ex, "", ErrorCategory.ObjectNotFound, _identity.Value);
                    WriteError(record);
                    return;
                }
                cache = GetContainer().Resolve<IObjectCacheBuilder>().FromDN(dn);
            }

            IUserClass user = GetContainer().Resolve<IClassFactory>().GetUser(cache);

            // Case-insensitive check; any other objectClass is reported as InvalidArgument, and
            // the object is left unchanged.
            if (!string.Equals(user.ObjectClass, "user", StringComparison.InvariantCultureIgnoreCase))
            {
                string error =
                    string.Format("The input object is of an unsupported class: <{0}>. This cmdlet supports only User objects.", user.ObjectClass);
                Exception ex = new Exception(error);
                WriteError(new ErrorRecord(ex, null, ErrorCategory.InvalidArgument, _identity.LegacyObject));
                return;
            }

            // The check runs before ModifyUser, so -WhatIf or a declined confirmation changes
            // nothing and writes no output.
            if (!ShouldProcess(user.DN))
                return;

            //Perform the set op on the user
            ModifyUser(user);

            // Save changes and dump modified user to pipe
            cache.Save();
            WriteObject(GetContainer().Resolve<IObjectFactory>().Create(cache));
        }

        /// <summary>
        /// Subclasses only change the user; the base class saves the cache and writes the result
        /// afterward.
        /// </summary>
        protected abstract void ModifyUser(IUserClass user);
    }

}
