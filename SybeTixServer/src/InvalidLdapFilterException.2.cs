/*
 * Declares an exception type that adds no members beyond Exception.
 */
using System;

namespace SybeTixServer
{
	public class InvalidLdapFilterException : Exception
	{
	}
}
