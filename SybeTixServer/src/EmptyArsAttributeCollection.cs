/*
 * Provides one shared attribute collection that is always empty and read-only. The private
 * constructor makes Instance the only object. Every query answers as if nothing were stored, Clear
 * and both CopyTo overloads do nothing, and Add is the only member that throws.
 */
using System;
using System.Collections.Generic;

namespace SybeTixServer
{
#pragma warning disable 1591

    public class EmptyArsAttributeCollection : ArsAttributeCollection
    {
        public static readonly EmptyArsAttributeCollection Instance = new EmptyArsAttributeCollection();

        private EmptyArsAttributeCollection()
            : base()
        {
        }

        #region ArsAttributeCollection

        #region Methods

        public override void Add(ArsAttribute attribute)
        {
            // Adding is refused, which matches IsReadOnly. Copying a non-empty
            // SimpleArsAttributeCollection into this instance therefore throws here, because that
            // CopyTo calls Add once per attribute.
            throw new NotSupportedException();
        }

        public override void Clear()
        {
            // Nothing to remove
        }

        public override bool Contains(string name)
        {
            return false;
        }

        public override void CopyTo(ArsAttributeCollection collection)
        {
            // No elements to copy
        }

        public override void CopyTo(ArsAttribute[] array, int arrayIndex)
        {
            // No elements to copy
        }

        #endregion


        #region Properties

        public override int Count
        {
            get { return 0; }
        }

        public override IEnumerator<ArsAttribute> GetEnumerator()
        {
            // The cast is needed because an array's own GetEnumerator is the non-generic one. The
            // IEnumerable<T> view gives a typed enumerator that ends at once.
            return ((IEnumerable<ArsAttribute>)EmptyArray<ArsAttribute>.Instance).GetEnumerator();
        }

        public override bool IsReadOnly
        {
            get { return true; }
        }

        public override ArsAttribute this[string name]
        {
            get
            {
                // An unknown name gives null rather than an exception, so callers must check the
                // result.
                return null;
            }
        }

        public override bool Remove(string name)
        {
            return false;
        }

        public override string[] GetNames()
        {
            return EmptyArray<string>.Instance;
        }

        #endregion

        #endregion
        }

#pragma warning restore 1591

    }
