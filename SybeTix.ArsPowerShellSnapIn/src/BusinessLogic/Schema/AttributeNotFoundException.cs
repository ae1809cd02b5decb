using System;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Schema
{
    /// <summary>
    /// The exception that is thrown when an attribute with specified name does not exist.
    /// </summary>
    public class AttributeNotFoundException : Exception
    {
        /// <summary>
        /// Thrown when no attribute with the given name exists in the schema.
        /// </summary>
        public AttributeNotFoundException() { }
        public AttributeNotFoundException(string message) : base(message) { }
        public AttributeNotFoundException(string message, Exception innerException) : base(message, innerException) { }
    }
}
