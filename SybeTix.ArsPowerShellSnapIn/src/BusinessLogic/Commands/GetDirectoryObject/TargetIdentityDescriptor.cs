/*
 * Identifies a search target by DN and LDAP filter. Both can be set only within the assembly, and
 * a null DN sends search root selection to its fallbacks.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.Search;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetDirectoryObject
{
	internal class TargetIdentityDescriptor : IIdentityDescriptor
	{
		public string ObjectDN
		{
			get;
			internal set;
		}

		public LdapFilter Filter
		{
			get;
			internal set;
		}
	}
}
