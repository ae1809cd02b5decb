/*
 * One named attribute with its values as an untyped sequence.
 */
using System.Collections;

namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess
{
    public interface IProperty
    {
        string Name { get; }
        IEnumerable Values { get; }
    }
}
