/*
 * Wraps a directory services COM exception in an ArsException and throws it, keeping the original
 * as the inner exception and swapping in a fixed message for one error code pair.
 */
using System;
using System.DirectoryServices;

namespace SybeTix.ArsPowerShellSnapIn.Common
{
    public class ArsException : Exception
    {
        protected ArsException(string message, Exception innerException) 
            : base(message, innerException)
        {
        }

        public static void Rethrow(DirectoryServicesCOMException e)
        {
            var ex = new ArsException(e.Message, e);

            // Both codes must match; otherwise the original COM message is kept.
            if(e.ErrorCode == unchecked((int)0x8007001F) && e.ExtendedError == 1371)
            {
                ex = new ArsException(
                    "Cannot perform this operation on built-in account",
                    e);
            }

            throw ex;
        }        
    }
}
