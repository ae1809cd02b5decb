/*
 * Builds LDAP filters for two membership questions: which objects belong to a group, matched on
 * the group's DN in memberOf, and which groups hold an account, matched on the account's DN in
 * member. Each method reads only a DN and keeps no state, so calls may come in any order. Every
 * Not method is the single negation of its positive counterpart.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering
{
    /// <summary>
    /// Uses memberOf and member only, with no primary-group clause. The indirect variants use the
    /// chain form of equality.
    /// </summary>
    class AdamMembershipFilterFactory : IMembershipFilterFactory
    {
        public LdapFilter GetMemberOfFilter(IGroupClass group)
        {
            return LdapFilter.AttributeEqual("memberOf", group.DN);
        }

        public LdapFilter GetIndirectMemberOfFilter(IGroupClass group)
        {
            return LdapFilter.AttributeChainEqual("memberOf", group.DN);
        }

        public LdapFilter GetNotMemberOfFilter(IGroupClass group)
        {
            return LdapFilter.Not(LdapFilter.AttributeEqual("memberOf", group.DN));
        }

        public LdapFilter GetNotIndirectMemberOfFilter(IGroupClass group)
        {
            return LdapFilter.Not(LdapFilter.AttributeChainEqual("memberOf", group.DN));
        }

        /// <summary>
        /// Only the account's DN is read; no primary group is consulted, so a group that is only
        /// the account's primary group does not match.
        /// </summary>
        public LdapFilter GetContainsMemberFilter(IUserClass account)
        {
            return LdapFilter.AttributeEqual("member", account.DN);
        }

        public LdapFilter GetNotContainsMemberFilter(IUserClass account)
        {
            return LdapFilter.Not(LdapFilter.AttributeEqual("member", account.DN));
        }

        public LdapFilter GetContainsIndirectMemberFilter(IUserClass account)
        {
            return LdapFilter.AttributeChainEqual("member", account.DN);
        }

        public LdapFilter GetNotContainsIndirectMemberFilter(IUserClass account)
        {
            return LdapFilter.Not(LdapFilter.AttributeChainEqual("member", account.DN));
        }
    }
}
