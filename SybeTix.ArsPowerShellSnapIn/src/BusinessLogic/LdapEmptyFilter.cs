using System.Diagnostics.CodeAnalysis;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
	/// <summary>
	/// Represents an LDAP filter that matches every result.
	/// </summary>
	internal class LdapEmptyFilter : LdapFilter
	{
		/// <summary>
		/// The empty filter contributes no text, so a search built from it has no filter condition.
		/// </summary>
		public override string Evaluate()
		{
			return string.Empty;
		}

		/// <summary>
		/// The shared Empty instance must stay the same through cloning, because the combinators in
		/// LdapFilter compare against it by reference.
		/// </summary>
		public override object Clone()
		{
			// Fine to return the same instance, since empty filters
			// are immutable
			return this;
		}
	}
}
