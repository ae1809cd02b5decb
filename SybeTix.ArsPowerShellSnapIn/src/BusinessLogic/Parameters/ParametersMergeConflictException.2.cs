using System;
using System.Runtime.Serialization;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters
{
    /// <summary>
    /// The exception that is thrown when an attempt to merge two parameters' sets fails
    /// because of a conflict between the parameters.
    /// </summary>
    public class ParametersMergeConflictException : Exception
    {
        #region Public constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ParametersMergeConflictException"/> with no error message or inner exception.
        /// </summary>
        public ParametersMergeConflictException()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ParametersMergeConflictException"/>
        /// class with a specified error message.
        /// </summary>
        /// <param name="message">Message that describes the error.</param>        
        public ParametersMergeConflictException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ParametersMergeConflictException"/>
        /// class with a specified error message and a reference to the inner exception that
        /// is the cause of this exception.
        /// </summary>
        /// <param name="message">Message that describes the error.</param>
        /// <param name="innerException">Exception that is the cause of the current exception.
        /// If the <paramref name="innerException"/> parameter is not a null reference,
        /// the current exception is raised in a <c>catch</c> block that handles the inner exception.</param>
        public ParametersMergeConflictException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ParametersMergeConflictException"/> class
        /// with serialized data.
        /// </summary>
        /// <param name="info">The SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The StreamingContext that contains contextual information about the source or destination.</param>
        public ParametersMergeConflictException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        #endregion
    }
}
