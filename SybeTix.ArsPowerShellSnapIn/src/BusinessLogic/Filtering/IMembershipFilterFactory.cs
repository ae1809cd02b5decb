/*
 * Declares builders of LDAP filters for group membership. Four are keyed by a group and four by a
 * user. Each set comes in direct, indirect and negated forms of both, so a caller picks the method
 * matching both the nesting depth and the polarity it needs.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Ldap;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering
{
    public interface IMembershipFilterFactory
    {
        LdapFilter GetMemberOfFilter(IGroupClass group);
        LdapFilter GetIndirectMemberOfFilter(IGroupClass group);
        LdapFilter GetNotMemberOfFilter(IGroupClass group);
        LdapFilter GetNotIndirectMemberOfFilter (IGroupClass group);
        LdapFilter GetContainsMemberFilter(IUserClass user);
        LdapFilter GetNotContainsMemberFilter(IUserClass user);
        LdapFilter GetContainsIndirectMemberFilter(IUserClass user);
        LdapFilter GetNotContainsIndirectMemberFilter(IUserClass user);
    }
}
