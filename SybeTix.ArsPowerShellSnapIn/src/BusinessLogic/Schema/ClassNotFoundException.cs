using System;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Schema
{
    /// <summary>
    /// The exception that is thrown when a class with specified name does not exist.
    /// </summary>
    public class ClassNotFoundException : Exception
    {
        /// <summary>
        /// Thrown when no class with the given name exists in the schema.
        /// </summary>
        public ClassNotFoundException() { }
        public ClassNotFoundException(string message) : base(message) { }
        public ClassNotFoundException(string message, Exception innerException) : base(message, innerException) { }
    }
}
