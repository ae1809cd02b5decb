/*
 * Presents a group as a security principal with mail, type, scope and membership properties. These
 * are read and written through a group view that the class factory builds over the same object
 * cache. Membership is changed by adding or removing a DN in the cache's "member" attribute, while
 * the member lists are read from the group view.
 */
using System.Collections.Generic;
using System.Linq;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Classes;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;
using SybeTix.ArsPowerShellSnapIn.UI;

namespace SybeTix.ArsPowerShellSnapIn.Data
{
    public class ArsGroupObject : SecurityPrincipalObject
    {
        private readonly IGroupClass _group;

        public ArsGroupObject(IObjectCache objectCache, IObjectCache domainCache, IClassFactory classFactory, IOutputObjectBuilder objectBuilder)
            : base(objectCache, domainCache, classFactory, objectBuilder)
        {
            _group = classFactory.GetGroup(objectCache);
        }

        protected IGroupClass Group
        {
            get { return _group; }
        }

        public string Alias
        {
            get { return this.Group.MailNickname; }
        }

        public string Email
        {
            get { return Group.Mail; }
        }

        public string[] EmailAddresses
        {
            get { return this.Group.ProxyAddresses.ToArray(); }
        }

        public string GroupName
        {
            // The group name is the security principal's logon name, the same value as
            // SamAccountName.
            get { return SecurityPrincipal.LogonName; }
        }

        public string ManagedBy
        {
            get { return Top.ManagedBy; }
        }

        public GroupType GroupType
        {
            get { return Group.GroupType; }
            // Setting the type or the scope writes the value straight through the group view.
            set { Group.GroupType = value; }
        }

        public GroupScope GroupScope
        {
            get { return Group.GroupScope; }
            set { Group.GroupScope = value; }
        }

        public int PrimaryGroupToken
        {
            get { return Group.PrimaryGroupToken; }
        }

        public string[] Members
        {
            get { return Group.Members.ToArray(); }
        }

        public string[] NestedMembers
        {
            get { return Group.NestedMembers.ToArray(); }
        }

        public string[] AllMembers
        {
            get { return Group.AllMembers.ToArray(); }
        }

        public IEnumerable<string> Member
        {
            // Member returns the same copied array as Members, typed as a sequence.
            get { return Members; }
        }

        public void AddMember(IGenericDirectoryObject member)
        {
            // Only the member's DN is passed, and the edit is made on this group's cache, not on
            // the member object.
            Cache.AddAttributeValue("member", member.DN);
        }

        public void RemoveMember(IGenericDirectoryObject member)
        {
            // Removal mirrors AddMember and matches the value by the member's DN.
            Cache.DeleteAttributeValue("member", member.DN);
        }
    }
}
