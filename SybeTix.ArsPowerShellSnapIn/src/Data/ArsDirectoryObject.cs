/*
 * Adds the domain, security and membership properties shared by directory objects. It keeps the
 * cache of the object's domain beside its own cache, and builds related objects on demand through
 * the output object builder.
 */
using System.Linq;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Classes;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;
using SybeTix.ArsPowerShellSnapIn.UI;

namespace SybeTix.ArsPowerShellSnapIn.Data
{
    public class ArsDirectoryObject : GenericDirectoryObject
    {
        public ArsDirectoryObject(IObjectCache objectCache, IObjectCache domainCache, IClassFactory classFactory, IOutputObjectBuilder objectBuilder) : base(objectCache, classFactory, objectBuilder)
        {
            DomainCache = domainCache;
            // Cache is set by the base constructor, which has already run, so the mail recipient
            // view can be made here.
            MailRecipient = classFactory.GetMailRecipient(Cache);
        }

        protected IObjectCache DomainCache { get; private set; }

        protected IMailRecipientClass MailRecipient { get; private set; }

        public SecurityDescriptor Security
        {
            // A new SecurityDescriptor is made on each read from the entry's current
            // ObjectSecurity.
            get { return new SecurityDescriptor(this.DirectoryEntry.ObjectSecurity, ObjectBuilder); }
        }

        public DomainDNSObject Domain
        {
            // The domain is rebuilt from its DN on each read, and the as cast yields null if the
            // builder returns any other type.
            get { return this.ObjectBuilder.Build(this.DomainCache.Path.DN.ToString()) as DomainDNSObject; }
        }

        public string LastKnownParent
        {
            get { return Top.LastKnownParent; }
        }

        public string[] MemberOf
        {
            // ToArray copies the sequence, so each read gives callers a new array.
            get { return Top.MemberOf.ToArray(); }
        }

        public string[] NestedMemberOf
        {
            get { return Top.NestedMemberOf.ToArray(); }
        }

        public string Notes
        {
            get { return MailRecipient.Info; }
        }

        public string[] AllMemberOf
        {
            get { return Top.AllMemberOf.ToArray(); }
        }
    }
}
