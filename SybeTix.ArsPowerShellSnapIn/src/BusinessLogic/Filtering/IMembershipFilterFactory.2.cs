/*
 * Builds LDAP filters for group membership: objects that are or are not direct or indirect members
 * of a given group.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering
{
    public interface IMembershipFilterFactory
    {
        LdapFilter GetMemberOfFilter(IGroupClass group);
        LdapFilter GetIndirectMemberOfFilter(IGroupClass group);
        LdapFilter GetNotMemberOfFilter(IGroupClass group);
        LdapFilter GetNotIndirectMemberOfFilter(IGroupClass group);

        /// <summary>
        /// The reverse direction: groups that do or do not contain the given user.
        /// </summary>
        LdapFilter GetContainsMemberFilter(IUserClass user);
        LdapFilter GetNotContainsMemberFilter(IUserClass user);

        LdapFilter GetContainsIndirectMemberFilter(IUserClass user);
        LdapFilter GetNotContainsIndirectMemberFilter(IUserClass user);
    }
}
