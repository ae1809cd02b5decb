/*
 * Builds the eight membership LDAP filters for a search, one for each list in the membership
 * preferences. Every Resolve method follows the same steps: a null list gives LdapFilter.Empty,
 * and otherwise each entry is passed to the matching filter factory method and the results are
 * combined with LdapFilter.And. The methods read only the preferences and the factory, so they are
 * independent and their call order inside CreateMembershipFilters does not matter. The returned
 * object is consumed by DirectorySearchConfigBuilder, which ANDs these eight filters with the
 * identity, type and lookup filters.
 */
using System.Collections.Generic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Classes;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.Internal;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetDirectoryObject
{
    /// <summary>
    /// Provides ability to build <see cref="IMembershipFilters"/> configuration based on user parameters.
    /// </summary>
    internal class MembershipFiltersBuilder : IMembershipFiltersBuilder
    {
        private readonly IMembershipFilterFactory filterFactory;

        /// <summary>
        /// Initializes a new instance of the <see cref="MembershipFiltersBuilder"/> class.
        /// </summary>
        /// <param name="filterFactory">Membership filter factory.</param>
        public MembershipFiltersBuilder(IMembershipFilterFactory filterFactory)
        {
            this.filterFactory = filterFactory;
        }

        /// <summary>
        /// Creates search configuration instance based on the parameters.
        /// </summary>
        /// <param name="preferences">Command parameters.</param>
        /// <returns>Configuration.</returns>
        public IMembershipFilters CreateMembershipFilters(IMembershipPreferences preferences)
        {
            // Each property is filled by its own Resolve method, so a property whose preference
            // list is null holds LdapFilter.Empty.
            return new MembershipSearchFilters
            {
                ContainsIndirectMemberFilter = this.ResolveContainsIndirectMemberFilter(preferences),
                ContainsMemberFilter = this.ResolveContainsMemberFilter(preferences),
                IndirectMemberOfFilter = this.ResolveIndirectMemberOfFilter(preferences),
                MemberOfFilter = this.ResolveMemberOfFilter(preferences),
                NotContainsIndirectMemberFilter = this.ResolveNotContainsIndirectMemberFilter(preferences),
                NotContainsMemberFilter = this.ResolveNotContainsMemberFilter(preferences),
                NotIndirectMemberOfFilter = this.ResolveNotIndirectMemberOfFilter(preferences),
                NotMemberOfFilter = this.ResolveNotMemberOfFilter(preferences)
            };
        }

        private LdapFilter ResolveMemberOfFilter(IMembershipPreferences preferences)
        {
            // Only null skips the filter; an empty but non-null list still reaches LdapFilter.And
            // with no operands.
            if (preferences.MemberOf == null)
            {
                return LdapFilter.Empty;
            }

            // Operands keep the enumeration order of the preference list.
            var operands = new List<LdapFilter>();
            foreach (IGroupClass memberOf in preferences.MemberOf)
            {
                operands.Add(this.filterFactory.GetMemberOfFilter(memberOf));
            }

            // With groups A and B in MemberOf, the result is And(filter for A, filter for B), so
            // an object must satisfy both group filters, not just one.
            return LdapFilter.And(operands);
        }

        private LdapFilter ResolveNotMemberOfFilter(IMembershipPreferences preferences)
        {
            // Same null check as MemberOf; NotMemberOf is handled as its own list, not derived
            // from MemberOf.
            if (preferences.NotMemberOf == null)
            {
                return LdapFilter.Empty;
            }

            var operands = new List<LdapFilter>();
            foreach (IGroupClass notMemberOf in preferences.NotMemberOf)
            {
                operands.Add(this.filterFactory.GetNotMemberOfFilter(notMemberOf));
            }

            // Several excluded groups are ANDed as well, so the object must pass every entry's
            // GetNotMemberOfFilter result.
            return LdapFilter.And(operands);
        }

        private LdapFilter ResolveIndirectMemberOfFilter(IMembershipPreferences preferences)
        {
            if (preferences.IndirectMemberOf == null)
            {
                return LdapFilter.Empty;
            }

            var operands = new List<LdapFilter>();
            foreach (IGroupClass indirectMemberOf in preferences.IndirectMemberOf)
            {
                // Indirect membership uses a separate factory method; the combination rule is the
                // same AND over all listed groups.
                operands.Add(this.filterFactory.GetIndirectMemberOfFilter(indirectMemberOf));
            }

            return LdapFilter.And(operands);
        }

        private LdapFilter ResolveNotIndirectMemberOfFilter(IMembershipPreferences preferences)
        {
            if (preferences.NotIndirectMemberOf == null)
            {
                return LdapFilter.Empty;
            }

            var operands = new List<LdapFilter>();
            foreach (IGroupClass notIndirectMemberOf in preferences.NotIndirectMemberOf)
            {
                operands.Add(this.filterFactory.GetNotIndirectMemberOfFilter(notIndirectMemberOf));
            }

            // The AND makes each listed group's not-indirect-member filter required.
            return LdapFilter.And(operands);
        }

        private LdapFilter ResolveContainsMemberFilter(IMembershipPreferences preferences)
        {
            if (preferences.ContainsMembers == null)
            {
                return LdapFilter.Empty;
            }

            var operands = new List<LdapFilter>();
            // The ContainsMember lists hold IUserClass entries rather than IGroupClass, and each
            // entry becomes one operand from GetContainsMemberFilter.
            foreach (IUserClass containsMember in preferences.ContainsMembers)
            {
                operands.Add(this.filterFactory.GetContainsMemberFilter(containsMember));
            }

            // Several listed users are ANDed, so the object must match the filter for each of
            // them.
            return LdapFilter.And(operands);
        }

        private LdapFilter ResolveNotContainsMemberFilter(IMembershipPreferences preferences)
        {
            if (preferences.NotContainsMembers == null)
            {
                return LdapFilter.Empty;
            }

            var operands = new List<LdapFilter>();
            foreach (IUserClass notContainsMember in preferences.NotContainsMembers)
            {
                operands.Add(this.filterFactory.GetNotContainsMemberFilter(notContainsMember));
            }

            // Every listed user contributes one required GetNotContainsMemberFilter operand.
            return LdapFilter.And(operands);
        }

        private LdapFilter ResolveContainsIndirectMemberFilter(IMembershipPreferences preferences)
        {
            if (preferences.ContainsIndirectMembers == null)
            {
                return LdapFilter.Empty;
            }

            var operands = new List<LdapFilter>();
            foreach (IUserClass containsMember in preferences.ContainsIndirectMembers)
            {
                operands.Add(this.filterFactory.GetContainsIndirectMemberFilter(containsMember));
            }

            // Same AND over users as the direct case, built from GetContainsIndirectMemberFilter.
            return LdapFilter.And(operands);
        }

        private LdapFilter ResolveNotContainsIndirectMemberFilter(IMembershipPreferences preferences)
        {
            if (preferences.NotContainsIndirectMembers == null)
            {
                return LdapFilter.Empty;
            }

            var operands = new List<LdapFilter>();
            foreach (IUserClass notContainsMember in preferences.NotContainsIndirectMembers)
            {
                operands.Add(this.filterFactory.GetNotContainsIndirectMemberFilter(notContainsMember));
            }

            // Each listed user adds one required GetNotContainsIndirectMemberFilter operand to the
            // AND.
            return LdapFilter.And(operands);
        }
    }
}
