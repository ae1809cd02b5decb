/*
 * Exception type that adds nothing to Exception beyond a distinct type callers can catch.
 */
using System;

namespace SybeTixServer
{
    public class InvalidLdapFilterException : Exception
    {
        public InvalidLdapFilterException() : base() 
        {
        }

    }
}
