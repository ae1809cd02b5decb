/*
 * Per-attribute schema entry that exposes its syntax string and is disposable.
 */
using System;

namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess
{
    public interface IAttributeSchema : IDisposable
    {
        string Syntax { get; }
    }
}
