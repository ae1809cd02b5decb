/*
 * Exception type for requirement violations in the business logic. Its three standard constructors
 * pass the message and the inner exception to Exception.
 */
using System;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
    public class RequirementViolationException : Exception
    {
        public RequirementViolationException()
        {
        }

        public RequirementViolationException(string message)
            : base(message)
        {
        }

        public RequirementViolationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
