/*
 * Creates enumerators over multi-valued attributes. ReadDirect pages through one object's own
 * values with a base-scope searcher. ReadNested and ReadAll both return a NestedValueEnumerator
 * that is given this reader, and they differ only in the final flag, false or true.
 */
using System.DirectoryServices;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services
{
    public class MultiValueAttributeReader : IMultiValueAttributeReader
    {
        private readonly IDirectory _directory;

        public MultiValueAttributeReader(IDirectory directory)
        {
            _directory = directory;
        }

        public IValueEnumerator ReadDirect(string objectDN, string attributeName, int pageSize)
        {
            // Only the bound object is disposed here. The searcher outlives it and is disposed by
            // the returned enumerator.
            using (var directoryObject = _directory.FastBindToObject(objectDN))
            {
                var searcher = directoryObject.GetSearcher();
                searcher.SearchScope = SearchScope.Base;
                return new DirectValueEnumerator(searcher, attributeName, pageSize);
            }
        }

        public IValueEnumerator ReadNested(string objectDN, string attributeName, int pageSize)
        {
            return new NestedValueEnumerator(this, objectDN, attributeName, pageSize, false);
        }

        public IValueEnumerator ReadAll(string objectDN, string attributeName, int pageSize)
        {
            return new NestedValueEnumerator(this, objectDN, attributeName, pageSize, true);
        }
    }
}
