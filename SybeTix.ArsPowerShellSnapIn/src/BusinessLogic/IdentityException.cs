/*
 * Exception type for identity problems; its three constructors only pass the message and inner
 * exception on to Exception.
 */
using System;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
    public class IdentityException : Exception
    {
        public IdentityException()
        {
        }

        public IdentityException(string message) : base(message)
        {
        }

        public IdentityException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
