/*
 * Describes one attribute's schema through its syntax string; callers dispose it after use.
 */
using System;

namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess
{
    public interface IAttributeSchema: IDisposable
    {
        string Syntax { get; }
    }
}
