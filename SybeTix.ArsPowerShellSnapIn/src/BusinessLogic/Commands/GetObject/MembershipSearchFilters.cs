/*
 * Holds the eight membership LDAP filters produced by MembershipFiltersBuilder. Each filter is
 * LdapFilter.Empty when its criterion was not supplied, and the setters are internal.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject
{
   internal class MembershipSearchFilters : IMembershipFilters
   {
      public LdapFilter	MemberOfFilter { get; internal set; }
		public LdapFilter	NotMemberOfFilter { get; internal set; }
		public LdapFilter	IndirectMemberOfFilter { get; internal set; }
		public LdapFilter	NotIndirectMemberOfFilter { get; internal set; }
		public LdapFilter	ContainsMemberFilter { get; internal set; }
		public LdapFilter	NotContainsMemberFilter { get; internal set; }
		public LdapFilter	ContainsIndirectMemberFilter { get; internal set; }
		public LdapFilter	NotContainsIndirectMemberFilter { get; internal set; }
   }
}
