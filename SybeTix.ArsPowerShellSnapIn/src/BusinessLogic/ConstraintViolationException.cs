/*
 * Exception type for constraint violations in the business logic. Its three standard constructors
 * pass the message and the inner exception to Exception.
 */
using System;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
    public class ConstraintViolationException : Exception
    {
        public ConstraintViolationException()
        {
        }

        public ConstraintViolationException(string message)
            : base(message)
        {
        }

        public ConstraintViolationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
