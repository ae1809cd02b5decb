namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
    using System;

    // Represents the exception that is thrown when a requirement throws an error (on object data validation)

    public class RequirementViolationException : Exception
    {
        /// <summary>
        /// Three constructors: none, a message, or a message plus an inner exception, to wrap a
        /// lower-level failure.
        /// </summary>
        public RequirementViolationException()
        {
        }

        public RequirementViolationException(string message) : base(message)
        {
        }

        public RequirementViolationException(string message, Exception innerException) :
            base(message, innerException)
        {
        }
    }
}
