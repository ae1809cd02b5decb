/*
 * Reads a large multi-valued attribute of one object in pages using LDAP ranged retrieval,
 * yielding values lazily as the caller enumerates. The enumerator owns the searcher and disposes
 * it in Dispose.
 */
using System.Collections;
using System.Collections.Generic;
using System.DirectoryServices;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services
{
    public class DirectValueEnumerator : IValueEnumerator
    {
        private readonly IDirectorySearcher _searcher;
        private readonly string _attribute;
        private readonly int _pageSize;

        public DirectValueEnumerator(IDirectorySearcher searcher, string attribute, int pageSize)
        {
            _searcher = searcher;
            _attribute = attribute;
            _pageSize = pageSize;
        }

        #region IDisposable Members

        public void Dispose()
        {
            _searcher.Dispose();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        #region IEnumerable<object> Members

        public IEnumerator<object> GetEnumerator()
        {
            // With a page size of 1000 it asks for 'attr;range=0-999', then
            // 'attr;range=1000-1999', and so on. When a reply lacks the exact requested name, it
            // asks once more for 'attr;range=N-*' from the same lower bound, yields that, and
            // stops. If even that open range is missing, nothing more is yielded.
            var lowerBound = 0;
            var upperBound = lowerBound + _pageSize - 1;
            var range = false;

            while (true)
            {
                var attribute = range ? string.Format("{0};range={1}-*", _attribute, lowerBound) : string.Format("{0};range={1}-{2}", _attribute, lowerBound, upperBound);

                // The attribute list is reset before each request so that only the current range
                // is loaded.
                _searcher.ClearAttributes();
                _searcher.AddAttributeToLoad(attribute);
                _searcher.Tombstone = true;

                var result = _searcher.FindOne();
                if (!result.Contains(attribute))
                {
                    if (range) break;

                    range = true;
                    continue;
                }

                foreach (var val in result.GetAttributeValues(attribute)) yield return val;
                if (range) break;

                lowerBound = upperBound + 1;
                upperBound = lowerBound + _pageSize - 1;
            }
        }

        #endregion
    }
}
