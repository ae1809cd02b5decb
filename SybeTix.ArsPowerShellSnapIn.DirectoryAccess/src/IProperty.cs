/*
 * Pairs an attribute name with its values, given as a non-generic IEnumerable.
 */
using System.Collections;
using System.Collections.Generic;

namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess
{
    public interface IProperty
    {
        string Name { get; }
        IEnumerable Values { get; }
    }
}
