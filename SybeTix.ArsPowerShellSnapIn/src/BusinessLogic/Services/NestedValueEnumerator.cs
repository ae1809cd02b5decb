/*
 * Each value of the attribute is treated as the DN of another object, and that object's same
 * attribute is read in turn. The walk goes depth first through
 * IMultiValueAttributeReader.ReadDirect. A case-insensitive set of value strings, shared across
 * one whole walk, keeps a value from being yielded twice and stops the walk going round in cycles.
 * Direct values are yielded only when includeDirect is set, but their nested values are always
 * followed. Iteration is lazy, so reads happen as the caller moves through the values, and each
 * new enumeration starts with an empty set.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services
{
    /// <summary>
    /// Returns a list of values from the specified attribute of the object along with the values of the same attribute
    /// from all nested objects.
    /// </summary>
    public class NestedValueEnumerator : IValueEnumerator
    {
        private readonly IMultiValueAttributeReader _reader;

        private readonly string _objectDN;

        private readonly string _attribute;

        private readonly int _pageSize;

        private readonly bool _includeDirect;

        public NestedValueEnumerator(IMultiValueAttributeReader reader, string objectDN, string attribute, int pageSize, bool includeDirect)
        {
            _reader = reader;
            _objectDN = objectDN;
            _attribute = attribute;
            _pageSize = pageSize;
            _includeDirect = includeDirect;
        }

        public IEnumerator GetEnumerator()
        {
            // The non-generic enumerator forwards to the explicit generic one, so both share a
            // single iterator.
            return ((IEnumerable<object>)this).GetEnumerator();
        }

        /// <summary>
        /// Nothing is held between enumerations; each reader is disposed by the using blocks inside
        /// the iterators.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// Recursive: each newly seen value is yielded and then expanded. If X holds G1, G1 holds
        /// G2 and G2 holds G1, the walk yields G1, then G2, and stops when G2's read returns G1,
        /// which is already in the set. The recursion depth grows with the nesting depth.
        /// </summary>
        private IEnumerable GetNested(ICollection<string> valueSet, string nestedDN)
        {
            using (IValueEnumerator nestedValued = _reader.ReadDirect(nestedDN, _attribute, _pageSize))
            {
                foreach (object value in nestedValued)
                {
                    if (!valueSet.Contains(value.ToString()))
                    {
                        valueSet.Add(value.ToString());
                        yield return value;

                        foreach (object nestedValue in GetNested(valueSet, value.ToString()))
                        {
                            yield return nestedValue;
                        }
                    }
                }
            }
        }

        IEnumerator<object> IEnumerable<object>.GetEnumerator()
        {
            // Values are compared ignoring case, so DNs that differ only in letter case count as
            // the same value.
            var valueSet = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);

            using (IValueEnumerator directValued = _reader.ReadDirect(_objectDN, _attribute, _pageSize))
            {
                foreach (object value in directValued)
                {
                    // When includeDirect is false, direct values are not added to the set. So if X
                    // holds G1 and G2 and G1 holds G2, G2 is still yielded, reached through G1.
                    if (_includeDirect && !valueSet.Contains(value.ToString()))
                    {
                        valueSet.Add(value.ToString());
                        yield return value;
                    }
                    
                    // Runs even when the direct value was already seen. Its children are then
                    // already in the set and are skipped, but the read still takes place.
                    foreach (object nestedValue in GetNested(valueSet, value.ToString()))
                    {
                        yield return nestedValue;
                    }
                }
            }
        }
    }
}
