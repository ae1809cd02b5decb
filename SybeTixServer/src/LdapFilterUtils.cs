namespace SybeTixServer
{
	/// <summary>
	/// Names used by LDAP filters: the ANR pseudo-attribute, the bitwise matching rules, and the
	/// attribute name of an extensible match ("userAccountControl:1.2.840.113556.1.4.803:=2").
	/// </summary>
	public static class LdapFilterUtils
	{
		public const string ldapAnr = "anr";
		public const string ldapMatchingRuleBitAND = "1.2.840.113556.1.4.803";
		public const string ldapMatchingRuleBitOR = "1.2.840.113556.1.4.804";

		/// <summary>
		/// The attribute name of a filter item: the part before the first ':' of an extensible
		/// match ("attr:dn:rule", "attr:rule"); any other name is returned as it is.
		/// </summary>
		public static string ProcessAttributeName(string name)
		{
			if (string.IsNullOrEmpty(name))
				return name;
			int colon = name.IndexOf(':');
			return colon < 0 ? name : name.Substring(0, colon);
		}
	}
}
