/*
 * Enumerable set of directory attributes keyed by name, with Add, a settable indexer, and
 * AttributeEquals to compare a stored value.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
    using System.Collections.Generic;

    public interface IAttributeCache : IEnumerable<IDirectoryAttribute>
    {
        bool Contains(string attributeName);
        void Add(string attributeName, object attributeValue);
        IDirectoryAttribute this[string attributeName] { get; set; }

        bool AttributeEquals(string attributeName, object value);
    }
}
