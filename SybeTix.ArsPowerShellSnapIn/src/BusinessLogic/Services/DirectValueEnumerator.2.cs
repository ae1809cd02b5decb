/*
 * Reads all values of a large multi-valued attribute page by page with LDAP ranged retrieval. Each
 * pass loads the attribute with a range suffix through one base-scope searcher and yields the
 * values found under that exact name. When the range name is missing, one more query asks for an
 * open-ended range from the same start, and enumeration ends after it. Disposing the enumerator
 * disposes the searcher.
 */
using System;
using System.Collections;
using System.Collections.Generic;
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

        public IEnumerator<object> GetEnumerator()
        {
            var lastBracket = false;
            var left = 0;
            // With a page size of 1000 the first request is attribute;range=0-999.
            var right = left + _pageSize - 1;

            while (true)
            {
                // Once lastBracket is set, the request becomes open-ended, such as
                // attribute;range=1000-*, to fetch whatever remains.
                var rangeStatement = lastBracket ? string.Format("{0};range={1}-*", _attribute, left) : string.Format("{0};range={1}-{2}", _attribute, left, right);

                // Set new range and query
                _searcher.ClearAttributes();
                _searcher.AddAttributeToLoad(rangeStatement);
                // Set before each FindOne, together with the new range attribute, so every page is
                // requested the same way.
                _searcher.Tombstone = true;
                var searchResult = _searcher.FindOne();

                // If no attribute with that range, then the last bracket was accessed before. 
                if (!searchResult.Contains(rangeStatement))
                {
                    // The first miss retries with an open-ended range at the same start; a miss on
                    // that retry ends enumeration with no more values.
                    if (lastBracket == false)
                    {
                        lastBracket = true;
                        continue;
                    }
                    break;
                }

                // Read all values.
                foreach (var attributeValue in searchResult.GetAttributeValues(rangeStatement))
                    yield return attributeValue;

                // Stop if the last bracket was read before.
                if (lastBracket) break;

                // Calculate new page.
                left = right + 1;
                // With a page size of 1000, the range 0-999 is followed by 1000-1999.
                right = left + _pageSize - 1;
            }
        }

        /// <summary>
        /// The enumerator owns the searcher handed to it, so the caller must dispose the
        /// enumerator.
        /// </summary>
        public void Dispose()
        {
            _searcher.Dispose();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
