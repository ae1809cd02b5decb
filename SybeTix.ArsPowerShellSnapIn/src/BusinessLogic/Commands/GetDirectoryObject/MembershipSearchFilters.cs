/*
 * Holds one LDAP filter for each of the eight membership conditions, matching the eight properties
 * of the membership preferences.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetDirectoryObject
{
	#region Implementation

	/// <summary>
	/// Setters are internal, so only code in this assembly fills them; an unset filter stays null.
	/// </summary>
	internal class MembershipSearchFilters : IMembershipFilters
	{
		public LdapFilter MemberOfFilter
		{
			get; internal set;
		}

		public LdapFilter NotMemberOfFilter
		{
			get; internal set;
		}

		public LdapFilter IndirectMemberOfFilter
		{
			get; internal set;
		}

		public LdapFilter NotIndirectMemberOfFilter
		{
			get; internal set;
		}

		public LdapFilter ContainsMemberFilter
		{
			get; internal set;
		}

		public LdapFilter NotContainsMemberFilter
		{
			get; internal set;
		}

		public LdapFilter ContainsIndirectMemberFilter
		{
			get; internal set;
		}

		public LdapFilter NotContainsIndirectMemberFilter
		{
			get; internal set;
		}
	}

	#endregion
}
