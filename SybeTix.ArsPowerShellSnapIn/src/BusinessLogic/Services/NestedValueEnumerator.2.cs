/*
 * Lazily lists an attribute's values for an object together with the values reached by following
 * each value as a DN and reading the same attribute there, depth first. One case-insensitive set
 * shared across the whole walk suppresses duplicates and ends cycles, and each reader is disposed
 * when its loop ends or enumeration is abandoned.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services
{
    public class NestedValueEnumerator : IValueEnumerator
    {
        readonly IMultiValueAttributeReader _reader;
        readonly string _objectDN;
        readonly string _attribute;
        readonly int _pageSize;
        readonly bool _includeDirect;

        public NestedValueEnumerator(IMultiValueAttributeReader reader, string objectDN, string attribute, int pageSize, bool includeDirect)
        {
            _reader = reader;
            _objectDN = objectDN;
            _attribute = attribute;
            _pageSize = pageSize;
            _includeDirect = includeDirect;
        }

        IEnumerator<object> IEnumerable<object>.GetEnumerator()
        {
            // A new set per enumeration, so enumerating twice reads the directory again and yields
            // the same values.
            var alreadyEmitted = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);
            using (var valueSet = _reader.ReadDirect(_objectDN, _attribute, _pageSize))
            {
                foreach (var value in valueSet)
                {
                    // Direct values are added to the set only when they are emitted, so with
                    // _includeDirect false a direct value can still appear later if reached
                    // through nesting.
                    if (_includeDirect && !alreadyEmitted.Contains(value.ToString()))
                    {
                        alreadyEmitted.Add(value.ToString());
                        yield return value;
                    }
                    foreach (var nested in GetNested(alreadyEmitted, value.ToString()))
                    {
                        yield return nested;
                    }
                }
            }
        }

        public IEnumerator GetEnumerator()
        {
            return ((IEnumerable<object>)this).GetEnumerator();
        }

        public void Dispose()
        {
        }

        IEnumerable GetNested(ICollection<string> valueSet, string nestedDN)
        {
            using (var nestedValued = _reader.ReadDirect(nestedDN, _attribute, _pageSize))
            {
                foreach (var value in nestedValued)
                {
                    // Values already seen are neither yielded nor followed again, which is what
                    // ends a cycle such as A containing B and B containing A.
                    if (!valueSet.Contains(value.ToString()))
                    {
                        valueSet.Add(value.ToString());
                        yield return value;
                        foreach (var nestedValue in GetNested(valueSet, value.ToString()))
                        {
                            yield return nestedValue;
                        }
                    }
                }
            }
        }
    }
}
