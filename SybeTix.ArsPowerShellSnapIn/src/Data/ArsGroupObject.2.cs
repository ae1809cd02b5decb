/*
 * Presents a group as an output object, adding group properties to the inherited
 * security-principal ones. Group values come from a group class view created from the object cache
 * in the constructor, while GroupName and ManagedBy use the inherited SecurityPrincipal and Top
 * views. GroupType and GroupScope are the only writable properties and pass writes straight to the
 * view; AddMember and RemoveMember edit the cached "member" attribute by DN.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes;
using System.Linq;
using SybeTix.ArsPowerShellSnapIn.UI;

namespace SybeTix.ArsPowerShellSnapIn.Data
{
    public class ArsGroupObject : SecurityPrincipalObject
    {
        private readonly IGroupClass _group;

        public ArsGroupObject(IObjectCache objectCache, IObjectCache domainCache, IClassFactory classFactory, IOutputObjectBuilder objectBuilder)
            : base(objectCache, domainCache, classFactory, objectBuilder)
        {
            // Created from the objectCache argument, after the base constructor has set up the
            // inherited views.
            _group = classFactory.GetGroup(objectCache);
        }

        protected IGroupClass Group { get { return _group; } }

        public string Alias
        {
            get { return Group.MailNickname; }
        }

        public string Email
        {
            get { return Group.Mail; }
        }

        public string[] EmailAddresses
        {
            get { return Group.ProxyAddresses.ToArray(); }
        }

        public string GroupName
        {
            // The group name is the principal's logon name, not a separate group attribute.
            get { return SecurityPrincipal.LogonName; }
        }

        public string ManagedBy
        {
            get { return Top.ManagedBy; }
        }

        public GroupType GroupType
        {
            get { return Group.GroupType; }
            // Set forwards to the view; nothing is kept on this object.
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

        /// <summary>
        /// Same value as Members; each read calls Group.Members again.
        /// </summary>
        public string[] Member
        {
            get { return Members; }
        }

        public string[] SecondaryOwners
        {
            get { return Group.SecondaryOwners.ToArray(); }
        }

        public bool ManagerCanUpdateMembershipList
        {
            get { return Group.ManagerCanUpdateMembershipList; }
        }

        public bool SecondaryOwnerCanUpdateMembershipList
        {
            get { return Group.SecondaryOwnerCanUpdateMembershipList; }
        }

        public bool Published
        {
            get { return Group.Published; }
        }

        public bool RequireManagerApproval
        {
            get { return Group.RequireManagerApproval; }
        }

        public bool RequireSecondaryOwnerApproval
        {
            get { return Group.RequireSecondaryOwnerApproval; }
        }

        public void AddMember(IGenericDirectoryObject member)
        {
            // Only the member's DN is passed, as a value added to the "member" attribute in Cache;
            // RemoveMember deletes that same DN value.
            Cache.AddAttributeValue("member", member.DN);
        }

        public void RemoveMember(IGenericDirectoryObject member)
        {
            Cache.DeleteAttributeValue("member", member.DN);
        }
    }
}
