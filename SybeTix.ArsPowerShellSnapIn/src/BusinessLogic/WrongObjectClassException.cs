namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic {
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents an exception thrown in case the object class is wrong.
    /// </summary>
    public class WrongObjectClassException : Exception {

        public WrongObjectClassException() : base() {
        }


        public WrongObjectClassException( string message ) : base( message ) {
        }


        /// <summary>
        /// Keeps the underlying failure available as InnerException.
        /// </summary>
        public WrongObjectClassException( string message, Exception innerException ) : base( message, innerException ) {
        }


        /// <summary>
        /// The runtime uses this to rebuild the exception during deserialization, for example
        /// across app domains.
        /// </summary>
        protected WrongObjectClassException( SerializationInfo info, StreamingContext context ) : base( info, context ) {
        }
    }
}
