/*
 * Turns resolved membership preferences into eight LDAP filters, one per membership criterion.
 * Each Resolve method maps a null list to LdapFilter.Empty. Otherwise it asks the filter factory
 * for one filter per listed group or user and combines them with And. The preferences come from
 * MembershipPreferencesBuilder, which leaves a list null when its parameter was not supplied and
 * resolves identities only when the list is enumerated here.
 */
using System.Collections.Generic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject
{
   internal class MembershipFiltersBuilder : IMembershipFiltersBuilder
   {
      private readonly IMembershipFilterFactory filterFactory;

      public MembershipFiltersBuilder( IMembershipFilterFactory filterFactory )
      {
         this.filterFactory = filterFactory;
      }

      /// <summary>
      /// All eight criteria are resolved on every call. Unused criteria become LdapFilter.Empty
      /// rather than null.
      /// </summary>
      public IMembershipFilters CreateMembershipFilters( IMembershipPreferences preferences )
      {
         return new MembershipSearchFilters
         {
            ContainsIndirectMemberFilter = ResolveContainsIndirectMemberFilter( preferences ),
            ContainsMemberFilter = ResolveContainsMemberFilter( preferences ),
            IndirectMemberOfFilter = ResolveIndirectMemberOfFilter( preferences ),
            MemberOfFilter = ResolveMemberOfFilter( preferences ),
            NotContainsIndirectMemberFilter = ResolveNotContainsIndirectMemberFilter( preferences ),
            NotContainsMemberFilter = ResolveNotContainsMemberFilter( preferences ),
            NotIndirectMemberOfFilter = ResolveNotIndirectMemberOfFilter( preferences ),
            NotMemberOfFilter = ResolveNotMemberOfFilter( preferences )
         };
      }

      private LdapFilter ResolveMemberOfFilter( IMembershipPreferences preferences )
      {
         // Null means the MemberOf parameter was absent, so this criterion adds an empty filter.
         if ( preferences.MemberOf == null )
         {
            return LdapFilter.Empty;
         }

         var filters = new List< LdapFilter >();

         // Enumerating the preferences list runs the deferred identity resolution in
         // MembershipPreferencesBuilder. An identity that cannot be resolved throws
         // IdentityException from inside this loop.
         foreach ( var group in preferences.MemberOf )
         {
            filters.Add( filterFactory.GetMemberOfFilter( group ) );
         }

         // Every group contributes one factory filter and all of them are joined with And. With
         // groups A and B, the object must satisfy both the A filter and the B filter.
         return LdapFilter.And( filters );
      }

      private LdapFilter ResolveNotMemberOfFilter( IMembershipPreferences preferences )
      {
         if ( preferences.NotMemberOf == null )
         {
            return LdapFilter.Empty;
         }

         var filters = new List< LdapFilter >();

         // Same pattern as MemberOf, using the factory's NotMemberOf filter for each listed group.
         foreach ( var group in preferences.NotMemberOf )
         {
            filters.Add( filterFactory.GetNotMemberOfFilter( group ) );
         }

         return LdapFilter.And( filters );
      }

      private LdapFilter ResolveIndirectMemberOfFilter( IMembershipPreferences preferences )
      {
         if ( preferences.IndirectMemberOf == null )
         {
            return LdapFilter.Empty;
         }

         var filters = new List< LdapFilter >();

         // Indirect membership filters come from their own factory method; the And combination is
         // the same.
         foreach ( var group in preferences.IndirectMemberOf )
         {
            filters.Add( filterFactory.GetIndirectMemberOfFilter( group ) );
         }

         return LdapFilter.And( filters );
      }

      private LdapFilter ResolveNotIndirectMemberOfFilter( IMembershipPreferences preferences )
      {
         if ( preferences.NotIndirectMemberOf == null )
         {
            return LdapFilter.Empty;
         }

         var filters = new List< LdapFilter >();

         // Each listed group yields a NotIndirectMemberOf filter, and these are joined with And.
         foreach ( var group in preferences.NotIndirectMemberOf )
         {
            filters.Add( filterFactory.GetNotIndirectMemberOfFilter( group ) );
         }

         return LdapFilter.And( filters );
      }

      private LdapFilter ResolveContainsMemberFilter( IMembershipPreferences preferences )
      {
         if ( preferences.ContainsMembers == null )
         {
            return LdapFilter.Empty;
         }

         var filters = new List< LdapFilter >();

         // These lists hold users rather than groups. Each user yields a filter that a candidate
         // group must satisfy.
         foreach ( var user in preferences.ContainsMembers )
         {
            filters.Add( filterFactory.GetContainsMemberFilter( user ) );
         }

         return LdapFilter.And( filters );
      }

      private LdapFilter ResolveNotContainsMemberFilter( IMembershipPreferences preferences )
      {
         if ( preferences.NotContainsMembers == null )
         {
            return LdapFilter.Empty;
         }

         var filters = new List< LdapFilter >();

         // Each excluded user contributes one NotContainsMember filter, and all of them are joined
         // with And.
         foreach ( var user in preferences.NotContainsMembers )
         {
            filters.Add( filterFactory.GetNotContainsMemberFilter( user ) );
         }

         return LdapFilter.And( filters );
      }

      private LdapFilter ResolveContainsIndirectMemberFilter( IMembershipPreferences preferences )
      {
         if ( preferences.ContainsIndirectMembers == null )
         {
            return LdapFilter.Empty;
         }

         var filters = new List< LdapFilter >();

         // Indirect member criteria follow the same per-user, And-combined pattern.
         foreach ( var user in preferences.ContainsIndirectMembers )
         {
            filters.Add( filterFactory.GetContainsIndirectMemberFilter( user ) );
         }

         return LdapFilter.And( filters );
      }

      private LdapFilter ResolveNotContainsIndirectMemberFilter( IMembershipPreferences preferences )
      {
         if ( preferences.NotContainsIndirectMembers == null )
         {
            return LdapFilter.Empty;
         }

         var filters = new List< LdapFilter >();

         foreach ( var user in preferences.NotContainsIndirectMembers )
         {
            // The last criterion, built the same way from the NotContainsIndirectMembers users.
            filters.Add( filterFactory.GetNotContainsIndirectMemberFilter( user ) );
         }

         return LdapFilter.And( filters );
      }
   }
}
