namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
    using System;

    // Represents the exception that is thrown when a constraint throws an error (on object data validation)

    public class ConstraintViolationException : Exception
    {
        /// <summary>
        /// Three constructors: none, a message, or a message plus an inner exception, to wrap a
        /// lower-level failure.
        /// </summary>
        public ConstraintViolationException()
        {
        }

        public ConstraintViolationException(string message) : base(message)
        {
        }

        public ConstraintViolationException(string message, Exception innerException) :
            base(message, innerException)
        {
        }
    }
}
