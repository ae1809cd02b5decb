/*
 * Wraps a name together with either one value or a collection of values in a DirectoryAttribute,
 * for use by the attribute cache factory.
 */
using System.Collections;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.ObjectCache
{
    internal class AttributeFactory : IAttributeFactory
    {
        public IDirectoryAttribute CreateSingleValue(string name, object value)
        {
            return new DirectoryAttribute(name, value);
        }

        public IDirectoryAttribute CreateMultiValue(string name, IEnumerable values)
        {
            return new DirectoryAttribute(name, values);
        }
    }
}
