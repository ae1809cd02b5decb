/*
 * String constants holding directory objectClass names, so each name is spelled in one place.
 */
namespace SybeTix.ArsPowerShellSnapIn
{
	public class ObjectClassNames
	{
		public const string Attribute = "attributeSchema";
		public const string Class = "classSchema";

		/// <summary>
		/// Names and values differ in places: ActiveDirectory holds "edsDomainsCollection" and
		/// ATLink holds "edsACE", so go by the value when matching directory data.
		/// </summary>
		public const string CrossRef = "crossRef";
		public const string ActiveDirectory = "edsDomainsCollection";
		public const string ATLink = "edsACE";
		public const string EdsTop = "edsTop";
		public const string AccessTemplate = "edsAccessTemplate";

		/// <summary>
		/// C# string == is case-sensitive, so a class read back as "User" would not equal the
		/// constant "user".
		/// </summary>
		public const string Computer = "computer";
		public const string Container = "container";
		public const string Domain = "domainDNS";
		public const string ExtendedRight = "controlAccessRight";
		public const string ForeignSecurityPrincipal = "foreignSecurityPrincipal";
		public const string Group = "group";

		public const string InetOrgPerson = "inetOrgPerson";
		public const string OrganizationalUnit = "organizationalUnit";
		public const string Property = "propertySchema";
		public const string PasswordSettingsContainer = "msDS-PasswordSettingsContainer";
		public const string PasswordSettingsObject = "msDS-PasswordSettings";
		public const string RequestStorageConfiguration = "edsRequestStorageConfiguration";
		public const string Top = "top";
		public const string User = "user";
	}
}
