/*
 * Creates named directory attributes holding either one value or a non-generic sequence of values.
 */
using System.Collections;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.ObjectCache
{
    public interface IAttributeFactory
    {
        IDirectoryAttribute CreateSingleValue(string name, object value);
        IDirectoryAttribute CreateMultiValue(string name, IEnumerable values);
    }
}
