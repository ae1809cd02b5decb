/*
 * Builds membership filters on the edsa-prefixed attributes, reading only the DN of the group or
 * user and keeping no state. Direct tests match one attribute. Each indirect test accepts either
 * attribute, so its negation is an And of two Nots, and an object qualifies only when it is absent
 * from both.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering
{
    /// <summary>
    /// Uses the edsa-prefixed attributes. Indirect filters OR the direct attribute with the
    /// indirect one, so direct members also count.
    /// </summary>
    class ArsMembershipFilterFactory : IMembershipFilterFactory
    {
        public LdapFilter GetMemberOfFilter(IGroupClass group)
        {
            return LdapFilter.AttributeEqual("edsaMemberOf", group.DN);
        }

        public LdapFilter GetIndirectMemberOfFilter(IGroupClass group)
        {
            return LdapFilter.Or(
                LdapFilter.AttributeEqual("edsaMemberOfIndirect", group.DN),
                LdapFilter.AttributeEqual("edsaMemberOf", group.DN)
                );
        }
        
        /// <summary>
        /// Negates only the direct attribute, so an object listed for this group only in
        /// edsaMemberOfIndirect still matches.
        /// </summary>
        public LdapFilter GetNotMemberOfFilter(IGroupClass group)
        {
            return LdapFilter.Not(LdapFilter.AttributeEqual("edsaMemberOf", group.DN));
        }

        public LdapFilter GetNotIndirectMemberOfFilter(IGroupClass group)
        {
            // Negation requires absence from both the indirect and the direct attribute.
            return LdapFilter.And(
                LdapFilter.Not(LdapFilter.AttributeEqual("edsaMemberOfIndirect", group.DN)),
                LdapFilter.Not(LdapFilter.AttributeEqual("edsaMemberOf", group.DN))
                );
        }
        
        public LdapFilter GetContainsMemberFilter(IUserClass user)
        {
            return LdapFilter.AttributeEqual("edsaMember", user.DN);
        }

        public LdapFilter GetNotContainsMemberFilter(IUserClass user)
        {
            // Like GetNotMemberOfFilter, this leaves out the indirect attribute, so a group
            // holding the user only through edsaMemberIndirect still matches.
            return LdapFilter.Not(LdapFilter.AttributeEqual("edsaMember", user.DN));
        }
        public LdapFilter GetContainsIndirectMemberFilter(IUserClass user)
        {
            // Example: a group that names the user only in edsaMemberIndirect matches through the
            // second clause, and one that names the user only in edsaMember matches through the
            // first.
            return LdapFilter.Or(
                LdapFilter.AttributeEqual("edsaMember", user.DN),
                LdapFilter.AttributeEqual("edsaMemberIndirect", user.DN)
                );
        }

        public LdapFilter GetNotContainsIndirectMemberFilter(IUserClass user)
        {
            // The user must appear in neither edsaMember nor edsaMemberIndirect.
            return LdapFilter.And(
                LdapFilter.Not(LdapFilter.AttributeEqual("edsaMember", user.DN)),
                LdapFilter.Not(LdapFilter.AttributeEqual("edsaMemberIndirect", user.DN))
                );
        }
    }
}
