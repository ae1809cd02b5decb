/*
 * Declares two unrelated exception types, each with the usual three Exception constructors and a
 * settable object identity; neither derives from the other, so catching one never catches the
 * other.
 */
using System;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.RestoreDeleted
{
    class RestoreException : Exception
    {
        public RestoreException()
            : base()
        {
        }

        public RestoreException(string msg)
            : base(msg)
        {
        }

        public RestoreException(string msg, Exception innerException)
            : base(msg, innerException)
        {
        }

        /// <summary>
        /// No constructor sets this, so it stays null unless assigned after construction.
        /// </summary>
        public string ObjectIdentity { get; set; }
    }

    class PermanentDeleteException : Exception
    {
        public PermanentDeleteException()
            : base()
        {
        }

        public PermanentDeleteException(string msg)
            : base(msg)
        {
        }

        public PermanentDeleteException(string msg, Exception innerException)
            : base(msg, innerException)
        {
        }

        /// <summary>
        /// As with RestoreException, this is null until assigned after construction.
        /// </summary>
        public string ObjectIdentity { get; set; }
    }
}
