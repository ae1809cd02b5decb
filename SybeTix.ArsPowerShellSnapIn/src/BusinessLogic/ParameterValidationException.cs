using System;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
    /// <summary>
    /// The exception that is thrown when a parameter is not valid.
    /// </summary>
    public class ParameterValidationException : Exception
    {
        /// <summary>
        /// Thrown when a cmdlet parameter does not pass validation.
        /// </summary>
        public ParameterValidationException() { }
        public ParameterValidationException(string message) : base(message) { }
        public ParameterValidationException(string message, Exception innerException) : base(message, innerException) { }
    }
}
