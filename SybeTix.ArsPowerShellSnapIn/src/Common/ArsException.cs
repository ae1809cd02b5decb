using System.DirectoryServices;

namespace SybeTix.ArsPowerShellSnapIn.Common
{
    /// <summary>
    ///     Represents the arsclient errors that occur during cmdlet execution.
    /// </summary>
    public class ArsException : System.Exception
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="ArsException"/> class with a specified
        ///     error message and a reference to the inner exception that is the cause of this 
        ///     exception.
        /// </summary>
        /// <param name="message">
        ///     The error message that explains the reason for the exception.
        /// </param>
        /// <param name="innerException">
        ///     The exception that is the cause of the current exception, or a null reference (Nothing 
        ///     in Visual Basic) if no inner exception is specified.
        /// </param>
        protected ArsException(string message, System.Exception innerException)
            : base(message, innerException)
        {
        }
        /// <summary>
        ///     Generates a new exception based on the <see cref="System.DirectoryServices.DirectoryServicesCOMException"/>
        ///     being passed in and throws it.
        /// </summary>
        /// <param name="e">
        ///     The <see cref="System.DirectoryServices.DirectoryServicesCOMException"/> that is the cause of this exception.
        /// </param>
        public static void Rethrow(DirectoryServicesCOMException e)
        {
            // The original exception is always kept as the inner exception; only the message can
            // change.
            var ex = new ArsException(e.Message, e);
            // The message is replaced only when both the error code and the extended error match.
            if (e.ErrorCode == -2147024865 && e.ExtendedError == 1371)
            {
                ex = new ArsException("Cannot perform this operation on built-in account", e);
            }
            // Rethrow always throws, so code after a call to it does not run.
            throw ex;
        }
    }

    /// <summary>
    /// Represents an exception thrown when an invalid ArsDirectoryAttribute value
    /// is specified for a cmdlet.
    /// </summary>
    public class ArsInvalidAttributeException : ArsException
    {
        private string _attributeName;
        private string _validationMessage;

        /// <summary>
        /// Initializes a new instance of the <see cref="ArsInvalidAttributeException"/>
        /// class, specifying an attribute name and validation message.
        /// </summary>
        public ArsInvalidAttributeException(string attributeName, string validationMessage)
            : base(string.Format("Invalid attribute value: {0}. {1}", attributeName, validationMessage), null)
        {
            _attributeName = attributeName;
            _validationMessage = validationMessage;
        }

        /// <summary>
        /// Gets the name of the attribute being validated.
        /// </summary>
        public string AttributeName
        {
            get
            {
                return _attributeName;
            }
        }

        /// <summary>
        /// Gets the validation message.
        /// </summary>
        public string ValidationMessage
        {
            get
            {
                return _validationMessage;
            }
        }
    }
}
