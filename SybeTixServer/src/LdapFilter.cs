using System;

namespace SybeTixServer
{
	#region Enum LdapFilterOperator

	/// <summary>
	/// Identifies LDAP filter operator.
	/// </summary>
	public enum LdapFilterOperator
	{
		/// <summary>
		/// Values 0 to 9 equal the LDAP filter choice tags, so keep them fixed. And, Or and Not
		/// combine nested filters; the rest test one attribute.
		/// </summary>
		And = 0,
		Or = 1,
		Not = 2,
		EqualityMatch = 3,
		Substrings = 4,
		GreaterOrEqual = 5,
		LessOrEqual = 6,
		Present = 7,
		ApproximateMatch = 8,
		ExtensibleMatch = 9,
	};

	#endregion

	#region Enum LdapFilterResult

	/// <summary>
	/// Identifies LDAP filter evaluation result.
	/// </summary>
	public enum LdapFilterResult
	{
		/// <summary>
		/// Directory object does not match the LDAP filter.
		/// </summary>
		False,

		/// <summary>
		/// Directory object matches the LDAP filter.
		/// </summary>
		True,

		/// <summary>
		/// A directory object with unspecified attribute values
		/// does not always match an LDAP filter.
		/// </summary>
		Undefined,
	}

	#endregion
}
