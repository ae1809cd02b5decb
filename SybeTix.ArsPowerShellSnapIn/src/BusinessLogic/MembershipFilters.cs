/*
 * Turns the resolved membership preferences into LDAP filters, with one property per kind of
 * membership test. Each property returns LdapFilter.Empty when its preference is null, meaning the
 * parameter was not given. Otherwise it asks the filter factory for one filter per group or user
 * and joins them with LdapFilter.And. The preferences are lazy iterators, so identity resolution,
 * and any IdentityException it raises, happens inside these getters during the foreach.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.Internal;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering;
using System.Collections.Generic;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
    public class MembershipFilters : IMembershipFilters
    {
        private readonly IMembershipPreferences preferences;
        private readonly IMembershipFilterFactory filterFactory;

        public MembershipFilters(IMembershipPreferences preferences, IMembershipFilterFactory filterFactory)
        {
            this.preferences = preferences;
            this.filterFactory = filterFactory;
        }

        public LdapFilter MemberOfFilter
        {
            get
            {
                // The preference is read twice, once for this check and once for the loop. With
                // MembershipPreferences, each read goes back to the parameter collection and
                // yields a fresh iterator, so nothing resolved during the check is reused.
                if (preferences.MemberOf == null)
                    return LdapFilter.Empty;

                var filters = new List<LdapFilter>();
                
                foreach (IGroupClass group in preferences.MemberOf)
                    filters.Add(filterFactory.GetMemberOfFilter(group));

                // The per-group filters are ANDed, so a match must satisfy the filter for every
                // listed group; groups A and B give And(filter(A), filter(B)).
                return LdapFilter.And(filters);
            }
        }

        public LdapFilter NotMemberOfFilter
        {
            get
            {
                if (preferences.NotMemberOf == null)
                    return LdapFilter.Empty;

                var filters = new List<LdapFilter>();
             
                foreach (IGroupClass group in preferences.NotMemberOf)
                    filters.Add(filterFactory.GetNotMemberOfFilter(group));

                // This is again an AND over the per-group filters, so each listed group's
                // not-member filter must hold at once, not just any one of them.
                return LdapFilter.And(filters);
            }
        }

        public LdapFilter IndirectMemberOfFilter
        {
            get
            {
                if (preferences.IndirectMemberOf == null)
                    return LdapFilter.Empty;

                var filters = new List<LdapFilter>();
                
                foreach (IGroupClass group in preferences.IndirectMemberOf)
                    filters.Add(filterFactory.GetIndirectMemberOfFilter(group));                

                // This follows the same AND rule, one factory filter per group, for the indirect
                // membership test.
                return LdapFilter.And(filters);
            }
        }

        public LdapFilter NotIndirectMemberOfFilter
        {
            get
            {
                if (preferences.NotIndirectMemberOf == null)
                    return LdapFilter.Empty;

                var filters = new List<LdapFilter>();
                
                foreach (IGroupClass group in preferences.NotIndirectMemberOf)
                    filters.Add(filterFactory.GetNotIndirectMemberOfFilter(group));
                
                return LdapFilter.And(filters);
            }
        }

        public LdapFilter ContainsMemberFilter
        {
            get
            {
                if (preferences.ContainsMembers == null)
                    return LdapFilter.Empty;

                var filters = new List<LdapFilter>();
                
                // Users follow the same shape: one factory filter per resolved user, with all of
                // them ANDed below.
                foreach (var user in preferences.ContainsMembers)
                    filters.Add(filterFactory.GetContainsMemberFilter(user));

                return LdapFilter.And(filters);
            }
        }

        public LdapFilter NotContainsMemberFilter
        {
            get
            {
                if (preferences.NotContainsMembers == null)
                    return LdapFilter.Empty;

                var filters = new List<LdapFilter>();
                
                foreach (var user in preferences.NotContainsMembers)
                    filters.Add(filterFactory.GetNotContainsMemberFilter(user));

                return LdapFilter.And(filters);
            }
        }
       
        public LdapFilter ContainsIndirectMemberFilter
        {
            get
            {
                if (preferences.ContainsIndirectMembers == null)
                    return LdapFilter.Empty;

                var filters = new List<LdapFilter>();
                
                foreach (var user in preferences.ContainsIndirectMembers)
                    filters.Add(filterFactory.GetContainsIndirectMemberFilter(user));

                return LdapFilter.And(filters);
            }
        }

        public LdapFilter NotContainsIndirectMemberFilter
        {
            get
            {
                if (preferences.NotContainsIndirectMembers == null)
                    return LdapFilter.Empty;

                var filters = new List<LdapFilter>();
                
                foreach (var user in preferences.NotContainsIndirectMembers)
                    filters.Add(filterFactory.GetNotContainsIndirectMemberFilter(user));

                // This is an AND of per-user filters, so each listed user's filter must hold at
                // once.
                return LdapFilter.And(filters);
            }
        }
    }
}
