using System;

namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess.Exceptions
{
    /// <summary>
    /// Signals that an object of the name being written already exists; the inner exception keeps the cause.
    /// </summary>
    public class ObjectAlreadyExistsException : DirectoryAccessException
    {
        public ObjectAlreadyExistsException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
