/*
 * Wraps an object sequence, stops enumerating after a size limit and writes a host warning when
 * more objects were available. Dispose is passed on to the inner sequence.
 */
using System.Collections;
using System.Collections.Generic;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
    public class LimitedObjectCacheCollection : IObjectSequence
    {
        private readonly IHostServices _hostServices;
        private readonly IObjectSequence _innerCollection;
        private readonly int _sizeLimit;

        public LimitedObjectCacheCollection(IHostServices hostServices, IObjectSequence innerCollection, int sizeLimit)
        {
            _hostServices = hostServices;
            _innerCollection = innerCollection;
            _sizeLimit = sizeLimit;
        }

        public void Dispose()
        {
            _innerCollection.Dispose();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<IObjectCache> GetEnumerator()
        {
            // The count rises before the check. With a limit of 2, two objects are yielded, then
            // the third is read, the count becomes 3, the warning is written and enumeration ends.
            // With exactly two objects no warning appears.
            var count = 0;
            foreach (var item in _innerCollection)
            {
                count++;
                if (count > _sizeLimit)
                {
                    _hostServices.WriteWarning(string.Format(StringTable.WarningMoreDataAvailable, _sizeLimit));
                    yield break;
                }
                yield return item;
            }
        }
    }
}
