namespace SybeTixServer
{
    using System;

    /// <summary>
    /// Provides simple generic helpers for arrays.
    /// </summary>
    public static class ArrayUtils
    {
        /// <summary>
        /// Concatenates two arrays and returns a new array.
        /// </summary>
        public static T[] Concat<T>(T[] a, T[] b)
        {
            // Both arrays must be non-null. The result is always a new array, even when one input
            // is empty.
            T[] c = new T[a.Length + b.Length];
            Array.Copy(a, c, a.Length);
            Array.Copy(b, 0, c, a.Length, b.Length);
            return c;
        }

        /// <summary>
        /// Concatenates three arrays and returns a new array.
        /// </summary>
        public static T[] Concat<T>(T[] a, T[] b, T[] c)
        {
            // Each block starts where the previous ones end: with lengths 2, 3 and 4, c starts at
            // index 5 and d has 9 elements.
            T[] d = new T[a.Length + b.Length + c.Length];
            Array.Copy(a, d, a.Length);
            Array.Copy(b, 0, d, a.Length, b.Length);
            Array.Copy(c, 0, d, a.Length + b.Length, c.Length);
            return d;
        }

        /// <summary>
        /// Concatenates a set of arrays and returns a new array.
        /// </summary>
        public static T[] Concat<T>(params T[][] arrays)
        {
            // The first pass sums the lengths so the destination is allocated once. A null array
            // anywhere in the arguments throws before any copying.
            int totalLength = 0;
            foreach (T[] array in arrays) {
                totalLength += array.Length;
            }
            var destination = new T[totalLength];
            int start = 0;
            foreach (T[] array in arrays) {
                Array.Copy(array, 0, destination, start, array.Length);
                start += array.Length;
            }
            return destination;
        }

        /// <summary>
        /// Retrieves a section of the given array of the specified length starting at the specified index.
        /// </summary>
        public static T[] Section<T>(T[] array, int start, int length)
        {
            // Example: for a 5-element array, (3, 2) returns the last two elements and (3, 3)
            // throws for length.
            if (start < 0) {
                throw new ArgumentOutOfRangeException("start");
            }
            if (length < 0 || start + length > array.Length) {
                throw new ArgumentOutOfRangeException("length");
            }
            // A zero length yields an empty array rather than null.
            var section = new T[length];
            Array.Copy(array, start, section, 0, length);
            return section;
        }

        /// <summary>
        /// Determines whether or not two arrays are equal.
        /// </summary>
        public static bool AreEqual<T>(T[] a, T[] b) where T : IEquatable<T>
        {
            // Arrays of different length are unequal without comparing any elements.
            if (a.Length != b.Length) {
                return false;
            }
            for (int i = 0; i < a.Length; i++) {
                // Elements of a must be non-null when T is a reference type; b's elements may be
                // null.
                if (!a[i].Equals(b[i])) {
                    return false;
                }
            }
            return true;
        }
    }
}
