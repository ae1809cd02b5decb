/*
 * Defines an exception for proxy address errors, carrying a message and, optionally, the exception
 * that caused it.
 */
using System;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory
{
    public class ProxyAddressException : ApplicationException
    {
        public ProxyAddressException(string msg) : base(msg) { }
        public ProxyAddressException(string msg, Exception innerException) : base(msg, innerException) { }
    }
}
