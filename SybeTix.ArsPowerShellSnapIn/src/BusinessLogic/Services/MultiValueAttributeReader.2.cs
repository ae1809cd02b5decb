/*
 * Creates the value enumerators for one multi-valued attribute. The direct read returns a paged,
 * base-scope enumerator over the object's own values; the nested reads hand this reader to
 * NestedValueEnumerator, which receives the object, the attribute and the page size.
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
            using (var objectUsingWholeAttribute = _directory.FastBindToObject(objectDN))
            {
                // The searcher comes from the bound object and passes into the returned
                // enumerator, whose Dispose releases it.
                var objectUsingPagedData = objectUsingWholeAttribute.GetSearcher();
                objectUsingPagedData.SearchScope = SearchScope.Base;
                return new DirectValueEnumerator(objectUsingPagedData, attributeName, pageSize);
            }
        }

        public IValueEnumerator ReadNested(string objectDN, string attributeName, int pageSize)
        {
            // ReadNested and ReadAll differ only in the final flag passed to
            // NestedValueEnumerator: false here, true for ReadAll.
            return new NestedValueEnumerator(this, objectDN, attributeName, pageSize, false);
        }

        public IValueEnumerator ReadAll(string objectDN, string attributeName, int pageSize)
        {
            return new NestedValueEnumerator(this, objectDN, attributeName, pageSize, true);
        }

    }
}
