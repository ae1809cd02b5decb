/*
 * Wraps another object sequence and yields only the objects that the client-side filter matches,
 * keeping the inner order. Filtering is lazy: each enumeration walks the inner sequence again and
 * calls Matches for each object. Dispose is passed on to the inner sequence.
 */
using System.Collections;
using System.Collections.Generic;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
    public class FilteredObjectCacheCollection : IObjectSequence
    {
        private readonly BusinessLogic.Filtering.IClientSideFilter _filter;
        private readonly IObjectSequence _innerCollection;

        public FilteredObjectCacheCollection(BusinessLogic.Filtering.IClientSideFilter filter, IObjectSequence innerCollection)
        {
            _filter = filter;
            _innerCollection = innerCollection;
        }

        public IEnumerator<IObjectCache> GetEnumerator()
        {
            foreach (IObjectCache item in _innerCollection)
            {
                if (_filter.Matches(item))
                    yield return item;
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Dispose()
        {
            _innerCollection.Dispose();
        }
    }
}
