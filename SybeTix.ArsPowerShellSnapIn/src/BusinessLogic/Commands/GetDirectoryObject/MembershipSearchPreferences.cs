/*
 * Carries the resolved groups and users for each membership condition of a directory search, as
 * filled by MembershipPreferencesBuilder.
 */
using System.Collections.Generic;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetDirectoryObject
{
	#region Implementation

	/// <summary>
	/// A null property means its parameter was not given. A non-null one may be a deferred sequence
	/// that resolves identities, and may throw, each time it is enumerated.
	/// </summary>
	internal class MembershipSearchPreferences : Internal.IMembershipPreferences
	{
		#region properties

		public IEnumerable<Classes.IGroupClass> MemberOf
		{
			get; internal set;
		}

		public IEnumerable<Classes.IGroupClass> NotMemberOf
		{
			get; internal set;
		}

		public IEnumerable<Classes.IGroupClass> IndirectMemberOf
		{
			get; internal set;
		}

		public IEnumerable<Classes.IGroupClass> NotIndirectMemberOf
		{
			get; internal set;
		}

		public IEnumerable<Classes.IUserClass> ContainsMembers
		{
			get; internal set;
		}

		public IEnumerable<Classes.IUserClass> NotContainsMembers
		{
			get; internal set;
		}

		public IEnumerable<Classes.IUserClass> ContainsIndirectMembers
		{
			get; internal set;
		}

		public IEnumerable<Classes.IUserClass> NotContainsIndirectMembers
		{
			get; internal set;
		}

		#endregion
	}

	#endregion
}
