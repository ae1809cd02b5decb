using System;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
    /// <summary>
    /// The exception that is thrown when a specified LDAP filter is malformed or unsupported.
    /// </summary>
    public class LdapFilterException : Exception
    {
        #region Public constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="LdapFilterException"/> with no error message or inner exception.
        /// </summary>
        public LdapFilterException()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LdapFilterException"/> class with a
        /// specified error message.
        /// </summary>
        /// <param name="message">Message that describes the error.</param>        
        public LdapFilterException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LdapFilterException"/> class with a
        /// specified error message and a reference to the inner exception that is the cause of
        /// this exception.
        /// </summary>
        /// <param name="message">Message that describes the error.</param>
        /// <param name="innerException">Exception that is the cause of the current exception.
        /// If the <paramref name="innerException"/> parameter is not a null reference,
        /// the current exception is raised in a <c>catch</c> block that handles the inner exception.</param>
        public LdapFilterException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
        #endregion
    }
}
