/*
 * Exception type for LDAP filter errors, with the three standard Exception constructors.
 */
using System;


namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
	public class LdapFilterException : Exception
	{
		public LdapFilterException()
			 : base()
		{
		}

		public LdapFilterException(string message)
			: base(message)
		{
		}

		public LdapFilterException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}
}
