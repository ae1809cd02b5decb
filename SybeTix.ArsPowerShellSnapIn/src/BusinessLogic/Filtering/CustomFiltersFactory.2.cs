/*
 * Supplies the LDAP filters for group membership queries in both directions: objects that belong
 * to a group, and groups that contain an account. Each comes in direct, indirect and negated form.
 * GetMembershipFilters picks the filter set from the connected directory's ServerType. Callers
 * then pass the resolved group or user wrapper, and the filter is built from its DN and, for the
 * AD set, its primary group data. The Adam set tests only memberOf and member. The AD set also
 * covers membership through a primary group, which Active Directory records on the member rather
 * than in the member/memberOf links.
 */
using System.Management.Automation;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes;
using SybeTix.ArsPowerShellSnapIn.Utility;
using ADSI = SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering
{
    public class CustomFiltersFactory : ICustomFiltersFactory
    {
        private readonly ADSI.IDirectory _directory;

        public CustomFiltersFactory(ADSI.IDirectory directory)
        {
            _directory = directory;
        }

        public IMembershipFilterFactory GetMembershipFilters()
        {
            // Both ArsServer and ActiveDirectory get the AD filter set, so primary group handling
            // applies to both; Adam gets its own set and any other server type throws
            // MethodInvocationException.
            switch (_directory.ServerType)
            {
                case ADSI.ServerType.ArsServer:

                    return new AdMembershipFilterFactory();

                case ADSI.ServerType.ActiveDirectory:

                    return new AdMembershipFilterFactory();

                case ADSI.ServerType.Adam:

                    return new AdamMembershipFilterFactory();

                default:

                    throw new MethodInvocationException("Unknown directory type");
            }
        }
    }

    /// <summary>
    /// Builds filters purely from the group or account DN; the indirect variants call
    /// LdapFilter.AttributeChainEqual on the same attribute instead of a plain equality test.
    /// </summary>
    internal class AdamMembershipFilterFactory : IMembershipFilterFactory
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

    /// <summary>
    /// Adds a primary group test to every filter, since a primary group link is held in the
    /// member's primaryGroupId and the group's primaryGroupToken or objectSid rather than in member
    /// and memberOf.
    /// </summary>
    internal class AdMembershipFilterFactory : IMembershipFilterFactory
    {
        public LdapFilter GetMemberOfFilter(IGroupClass group)
        {
            // Example: a group whose PrimaryGroupToken is 1105 yields (|(memberOf=<group
            // DN>)(primaryGroupId=1105)), so members whose primary group it is are found even
            // though their memberOf lacks it.
            return LdapFilter.Or(
            
                    LdapFilter.AttributeEqual("memberOf", group.DN),
                    LdapFilter.AttributeEqual("primaryGroupId", group.PrimaryGroupToken.ToString())
            );
        }

        /// <summary>
        /// Only the memberOf test uses the chain form; the primaryGroupId test stays a direct
        /// equality, so it matches only objects whose own primary group is this group.
        /// </summary>
        public LdapFilter GetIndirectMemberOfFilter(IGroupClass group)
        {
            return LdapFilter.Or(
            
                    LdapFilter.AttributeChainEqual("memberOf", group.DN),
                    LdapFilter.AttributeEqual("primaryGroupId", group.PrimaryGroupToken.ToString())
            );
        }

        /// <summary>
        /// The negation of the OR above becomes an AND of two negations: neither memberOf nor
        /// primaryGroupId may point at the group.
        /// </summary>
        public LdapFilter GetNotMemberOfFilter(IGroupClass group)
        {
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

        /// <summary>
        /// Finds groups containing the user: either the user's DN is in member, or the group's
        /// objectSid equals the user's primary group SID, written as a quoted hex string for the
        /// filter.
        /// </summary>
        public LdapFilter GetContainsMemberFilter(IUserClass user)
        {
            var primaryGroupSid = user.PrimaryGroupSid;

            var memberFilter = LdapFilter.AttributeEqual("member", user.DN);
            // A user without a primary group SID contributes LdapFilter.Empty in place of the
            // objectSid term.
            var primaryGroupFilter = primaryGroupSid != null ? LdapFilter.AttributeEqual("objectSid", QConvert.SidToQuotedHexString(user.PrimaryGroupSid)) : LdapFilter.Empty;

            return LdapFilter.Or(memberFilter, primaryGroupFilter);
        }

        public LdapFilter GetNotContainsMemberFilter(IUserClass user)
        {
            var primaryGroupSid = user.PrimaryGroupSid;

            var memberFilter = LdapFilter.Not(LdapFilter.AttributeEqual("member", user.DN));
            var primaryGroupFilter = primaryGroupSid != null ? LdapFilter.Not(LdapFilter.AttributeEqual("objectSid", QConvert.SidToQuotedHexString(user.PrimaryGroupSid))) : LdapFilter.Empty;

            // The negation is built term by term and joined with And, mirroring the Or in
            // GetContainsMemberFilter.
            return LdapFilter.And(memberFilter, primaryGroupFilter);
        }

        /// <summary>
        /// Same shape as GetContainsMemberFilter, but the member test uses the chain form; the
        /// primary group is still matched only by its objectSid.
        /// </summary>
        public LdapFilter GetContainsIndirectMemberFilter(IUserClass user)
        {
            var primaryGroupSid = user.PrimaryGroupSid;

            var memberFilter = LdapFilter.AttributeChainEqual("member", user.DN);
            var primaryGroupFilter = primaryGroupSid != null ? LdapFilter.AttributeEqual("objectSid", QConvert.SidToQuotedHexString(user.PrimaryGroupSid)) : LdapFilter.Empty;

            return LdapFilter.Or(memberFilter, primaryGroupFilter);
        }

        public LdapFilter GetNotContainsIndirectMemberFilter(IUserClass user)
        {
            var primaryGroupSid = user.PrimaryGroupSid;

            var memberFilter = LdapFilter.Not(LdapFilter.AttributeChainEqual("member", user.DN));
            var primaryGroupFilter = primaryGroupSid != null ? LdapFilter.Not(LdapFilter.AttributeEqual("objectSid", QConvert.SidToQuotedHexString(user.PrimaryGroupSid))) : LdapFilter.Empty;

            return LdapFilter.And(memberFilter, primaryGroupFilter);
        }
    }

    /// <summary>
    /// Uses the edsa membership attributes. Indirect variants OR the direct attribute with its
    /// Indirect counterpart instead of using a chain filter, and the negated ones AND both
    /// negations.
    /// </summary>
    internal class ArsMembershipFilterFactory : IMembershipFilterFactory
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

        public LdapFilter GetNotMemberOfFilter(IGroupClass group)
        {
            return LdapFilter.Not(LdapFilter.AttributeEqual("edsaMemberOf", group.DN));
        }

        public LdapFilter GetNotIndirectMemberOfFilter(IGroupClass group)
        {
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
            return LdapFilter.Not(LdapFilter.AttributeEqual("edsaMember", user.DN));
        }

        public LdapFilter GetContainsIndirectMemberFilter(IUserClass user)
        {
            return LdapFilter.Or(
                
                LdapFilter.AttributeEqual("edsaMember", user.DN),
                LdapFilter.AttributeEqual("edsaMemberIndirect", user.DN)
            );
        }

        public LdapFilter GetNotContainsIndirectMemberFilter(IUserClass user)
        {
            return LdapFilter.And(

                LdapFilter.Not(LdapFilter.AttributeEqual("edsaMember", user.DN)),
                LdapFilter.Not(LdapFilter.AttributeEqual("edsaMemberIndirect", user.DN))
            );
        }
    }
}
