/*
 * A DirectoryAccessException subtype with no members of its own, placed in the Exceptions
 * sub-namespace unlike its siblings, so callers can catch this case by type.
 */
using System;

namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess.Exceptions
{
    public class InvalidServerVersionException : DirectoryAccessException
    {
        public InvalidServerVersionException()
        {
        }

        public InvalidServerVersionException(string message) : base(message)
        {
        }

        public InvalidServerVersionException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
