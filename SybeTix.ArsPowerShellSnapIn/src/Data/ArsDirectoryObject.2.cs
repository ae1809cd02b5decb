/*
 * Exposes a directory object's common properties for output, most of them read from the Top class
 * view supplied by the base and returned as strings or arrays. The constructor keeps the domain
 * cache and builds a mail-recipient view, which only Notes reads. Security and Domain create new
 * output objects on every get, so repeated reads do not share an instance.
 */
using System.Linq;
using System.Management.Automation.Runspaces;
using System.Security.AccessControl;

using Microsoft.Practices.Unity;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory;
using SybeTix.ArsPowerShellSnapIn.Utility;
using SybeTix.ArsPowerShellSnapIn.UI;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes;

namespace SybeTix.ArsPowerShellSnapIn.Data
{
    /// <summary>
    /// Represents a generic Active Directory object.
    /// Base class for other object types represented by an SDK property set.
    /// Note that ArsDirectoryObject is not meant for directly creating
    /// objects, rather it provides common methods for objects of various
    /// types derived from it.
    /// </summary>
    public class ArsDirectoryObject : GenericDirectoryObject
    {
        /// <summary>
        /// Runs after the base constructor, so the mail-recipient view is built from the base's
        /// Cache rather than directly from the objectCache argument; domainCache is only stored,
        /// for Domain to read later.
        /// </summary>
        public ArsDirectoryObject(IObjectCache objectCache, IObjectCache domainCache, IClassFactory classFactory, IOutputObjectBuilder objectBuilder)
            : base(objectCache, classFactory, objectBuilder)
        {
            DomainCache = domainCache;
            MailRecipient = classFactory.GetMailRecipient(Cache);
        }

        /// <summary>
        /// Both are assigned only in the constructor; the private setters keep derived classes from
        /// replacing them.
        /// </summary>
        protected IObjectCache DomainCache { get; private set; }
        protected IMailRecipientClass MailRecipient { get; private set; }

        public SecurityDescriptor Security
        {
            get
            {
                // Wraps the entry's current ObjectSecurity with the output builder, making a new
                // descriptor on each read.
                return new SecurityDescriptor(DirectoryEntry.ObjectSecurity, ObjectBuilder);
            }
        }

        public DomainDNSObject Domain
        {
            get
            {
                // Builds the output object from the domain cache's DN text; the as-cast yields
                // null if the builder returns anything other than a DomainDNSObject.
                return (ObjectBuilder.Build(DomainCache.Path.DN.ToString())) as DomainDNSObject;
            }
        }

        public string LastKnownParent
        {
            get { return Top.LastKnownParent; }
        }

        public string[] MemberOf
        {
            get { return Top.MemberOf.ToArray(); }
        }

        public string[] NestedMemberOf
        {
            get { return Top.NestedMemberOf.ToArray(); }
        }

        public string Notes
        {
            // Unlike the neighbouring properties, Notes comes from the mail-recipient view's Info,
            // not from Top.
            get { return MailRecipient.Info; }
        }

        public string[] AllMemberOf
        {
            get { return Top.AllMemberOf.ToArray(); }
        }

        public string[] Keywords
        {
            get { return Top.Keywords.ToArray(); }
        }

        public string[] ProxyAddresses
        {
            get { return Top.ProxyAddresses.ToArray(); }
        }

        public string PrimarySMTPAddress
        {
            get { return Top.PrimarySMTPAddress; }
        }

        public string PrimarySMTPAddressPrefix
        {
            get { return Top.PrimarySMTPAddressPrefix; }
        }

        public string PrimarySMTPAddressSuffix
        {
            get { return Top.PrimarySMTPAddressSuffix; }
        }

        public string PrimaryX400Address
        {
            get { return Top.PrimaryX400Address; }
        }

        public string PrimaryMSMailAddress
        {
            get { return Top.PrimaryMSMailAddress; }
        }

        public string PrimaryCCMailAddress
        {
            get { return Top.PrimaryCCMailAddress; }
        }

        public string PrimaryMacMailAddress
        {
            get { return Top.PrimaryMacMailAddress; }
        }

        public string PrimaryLotusNotesAddress
        {
            get { return Top.PrimaryLotusNotesAddress; }
        }

        public string PrimaryGroupWiseAddress
        {
            get { return Top.PrimaryGroupWiseAddress; }
        }

        public bool EmailAddressPolicyEnabled
        {
            get { return Top.EmailAddressPolicyEnabled; }
        }
    }
}
