/*
 * An object sequence that yields nothing. SearchServices returns it from IdentitySearch when only
 * property names are requested, and Dispose has nothing to release.
 */
using System.Collections;
using System.Collections.Generic;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
    public class EmptyObjectCacheCollection : IObjectSequence
    {
        private readonly List<IObjectCache> _empty = new List<IObjectCache>();

        public IEnumerator<IObjectCache> GetEnumerator()
        {
            return _empty.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Dispose()
        {
        }
    }
}
