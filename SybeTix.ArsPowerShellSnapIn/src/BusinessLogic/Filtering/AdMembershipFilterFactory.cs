/*
 * Builds LDAP filters that test group membership in both directions on AD and ARS servers, for use
 * by GetObjectCommand. Group-side filters check an object's memberOf value and also its
 * primaryGroupId, because the primary group appears there instead. User-side filters check a
 * group's member value and also whether the group's objectSid equals the user's primary group SID.
 * Direct variants use plain equality, and indirect variants use the chain comparison on the
 * membership attribute.
 */
using System.Security.Principal;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes;
using SybeTix.ArsPowerShellSnapIn.Utility;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering
{
    class AdMembershipFilterFactory : IMembershipFilterFactory
    {
        public LdapFilter GetMemberOfFilter(IGroupClass group)
        {
            // A user whose primary group is this group matches through primaryGroupId even when
            // memberOf does not list it. For example, a group whose PrimaryGroupToken is 513 also
            // matches objects whose primaryGroupId is 513.
            return LdapFilter.Or(
                LdapFilter.AttributeEqual("memberOf", group.DN),
                LdapFilter.AttributeEqual("primaryGroupId", group.PrimaryGroupToken.ToString())
                );
        }

        public LdapFilter GetIndirectMemberOfFilter(IGroupClass group)
        {
            return LdapFilter.Or(
                LdapFilter.AttributeChainEqual("memberOf", group.DN),
                LdapFilter.AttributeEqual("primaryGroupId", group.PrimaryGroupToken.ToString())
                );
        }

        public LdapFilter GetNotMemberOfFilter(IGroupClass group)
        {
            // Negation needs both tests false: an object is excluded if the group appears in
            // memberOf or is its primary group.
            return LdapFilter.And(
                LdapFilter.Not(LdapFilter.AttributeEqual("memberOf", group.DN)),
                LdapFilter.Not(LdapFilter.AttributeEqual("primaryGroupId", group.PrimaryGroupToken.ToString()))
                );
        }

        public LdapFilter GetNotIndirectMemberOfFilter(IGroupClass group)
        {
            return LdapFilter.And(
                LdapFilter.Not(LdapFilter.AttributeChainEqual("memberOf", group.DN)),
                LdapFilter.Not(LdapFilter.AttributeEqual("primaryGroupId", group.PrimaryGroupToken.ToString()))
                );
        }

        public LdapFilter GetContainsMemberFilter(IUserClass user)
        {
            var sid = user.PrimaryGroupSid;
            var byMember = LdapFilter.AttributeEqual("member", user.DN);
            // When the user has no primary group SID, this term is LdapFilter.Empty and no
            // objectSid test is built. Otherwise the SID is written as a quoted hex string so it
            // can be compared as binary in the filter.
            var byObjectSid =  sid != null
                ? LdapFilter.AttributeEqual("objectSid", QConvert.SidToQuotedHexString(user.PrimaryGroupSid)) 
                : LdapFilter.Empty;
            return LdapFilter.Or(byMember, byObjectSid);
        }

        public LdapFilter GetNotContainsMemberFilter(IUserClass user)
        {
            var sid = user.PrimaryGroupSid;
            var byMember = LdapFilter.Not(LdapFilter.AttributeEqual("member", user.DN));
            var byObjectSid = sid != null
               ? LdapFilter.Not(LdapFilter.AttributeEqual("objectSid", QConvert.SidToQuotedHexString(user.PrimaryGroupSid) ))
               : LdapFilter.Empty;
            // The two negated terms are joined with And, so a group is kept only if it neither
            // lists the user in member nor is the user's primary group.
            return LdapFilter.And(byMember, byObjectSid);
        }

        public LdapFilter GetContainsIndirectMemberFilter(IUserClass user)
        {
            var sid = user.PrimaryGroupSid;
            var byMember = LdapFilter.AttributeChainEqual("member", user.DN);
            var byObjectSid = sid != null
                ? LdapFilter.AttributeEqual("objectSid", QConvert.SidToQuotedHexString(user.PrimaryGroupSid))
                : LdapFilter.Empty;
            return LdapFilter.Or(byMember, byObjectSid);
        }

        public LdapFilter GetNotContainsIndirectMemberFilter(IUserClass user)
        {
            var sid = user.PrimaryGroupSid;
            var byMember = LdapFilter.Not(LdapFilter.AttributeChainEqual("member", user.DN));
            var byObjectSid = sid != null
               ? LdapFilter.Not(LdapFilter.AttributeEqual("objectSid", QConvert.SidToQuotedHexString(user.PrimaryGroupSid)))
               : LdapFilter.Empty;
            return LdapFilter.And(byMember, byObjectSid);
        }
    }
}
