/*
 * Supplies one shared control collection that is always empty and read-only. The private
 * constructor makes Instance the only object. Lookups return null, false or zero, Clear and both
 * CopyTo overloads are no-ops, and Add throws NotSupportedException.
 */
using System;
using System.Collections.Generic;

namespace SybeTixServer
{

#pragma warning disable 1591

    internal class EmptyArsControlCollection : ArsControlCollection
    {
        public static readonly EmptyArsControlCollection Instance = new EmptyArsControlCollection();

        private EmptyArsControlCollection()
            : base()
        {
        }

        #region ArsControlCollection

        public override void Add(ArsControl control)
        {
            throw new NotSupportedException();
        }

        public override bool Remove(string name)
        {
            return false;
        }

        public override ArsControl this[string name]
        {
            get
            {
                // A missing control reads as null, never as an exception.
                return null;
            }
        }

        public override int Count
        {
            get { return 0; }
        }

        public override void CopyTo(ArsControlCollection destination)
        {
            // No elements to copy
        }

        public override void Clear()
        {
            // Nothing to remove
        }

        public override bool Contains(string name)
        {
            return false;
        }

        /// <summary>
        /// Leaves the array untouched and checks no arguments, not even a null array.
        /// </summary>
        public override void CopyTo(ArsControl[] array, int arrayIndex)
        {
            // No elements to copy
        }

        public override bool IsReadOnly
        {
            get { return true; }
        }

        public override IEnumerator<ArsControl> GetEnumerator()
        {
            // Casting to IEnumerable<ArsControl> selects the array's generic enumerator, which
            // finishes immediately.
            return ((IEnumerable<ArsControl>)EmptyArray<ArsControl>.Instance).GetEnumerator();
        }

        #endregion
    }

#pragma warning restore 1591

}
