using System;
using System.Collections.Generic;

namespace SybeTixServer
{
    /// <summary>
    /// Compares attribute names to sort or equality compare.
    /// </summary>
    /// <remarks>
    /// Unlike the case-insensitive comparers based on the a framework string comparer,
    /// the comparer provides a lightweight equivalent appropriate for attribute names
    /// which, as a rule, have the latin alphabet characters exclusively.
    /// </remarks>
    public class AttributeNameComparer : IComparer<string>, IEqualityComparer<string>
    {
        private static AttributeNameComparer _instance = new AttributeNameComparer();

        /// <summary>
        /// Returns the singleton instance of the comparer.
        /// </summary>
        public static AttributeNameComparer Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Compares two attribute names.
        /// </summary>
        /// <param name="x">
        /// The first name to compare.
        /// </param>
        /// <param name="y">
        /// The second name to compare.
        /// </param>
        /// <returns>
        /// <list type="bullet">
        /// <item><description>Less than zero, if <paramref name="x"/> is less than <paramref name="y"/></description></item>
        /// <item><description>Zero, if <paramref name="x" /> equals <paramref name="y"/></description></item>
        /// <item><description>Greater than zero, if <paramref name="x"/> is greater than <paramref name="y"/></description></item>
        /// </list>
        /// </returns>
        public static int CompareAttributeNames(string x, string y)
        {
            return Instance.Compare(x, y);
        }

        /// <summary>
        /// Compares two attribute names.
        /// </summary>
        /// <param name="x">
        /// The first name to compare.
        /// </param>
        /// <param name="y">
        /// The second name to compare.
        /// </param>
        /// <returns>
        /// <list type="bullet">
        /// <item><description>Less than zero, if <paramref name="x"/> is less than <paramref name="y"/></description></item>
        /// <item><description>Zero, if <paramref name="x" /> equals <paramref name="y"/></description></item>
        /// <item><description>Greater than zero, if <paramref name="x"/> is greater than <paramref name="y"/></description></item>
        /// </list>
        /// </returns>
        public int Compare(string x, string y)
        {
            // Covers two nulls and identical strings; after this, a single null sorts before any
            // non-null name.
            if (object.Equals(x, y)) {
                return 0;
            }
            if (x == null) {
                return -1;
            }
            if (y == null) {
                return 1;
            }
            for (int i = 0; i < x.Length; i++) {
                // When y is a prefix of x, x sorts after it; the check after the loop handles x
                // being the prefix.
                if (i >= y.Length) {
                    return 1;
                }
                char xc = x[i];
                char yc = y[i];
                // Characters at or above 'a' have bit 0x20 cleared, which upper-cases ASCII
                // letters; characters outside ASCII above 'a' are changed in the same way, so the
                // match is only meaningful for Latin letters. For example, 'c' is 0x63 and becomes
                // 0x43, which is 'C'.
                if (xc >= 'a') {
			        xc = (char)(xc & ~0x20);
                }
                if (yc >= 'a') {
                    yc = (char)(yc & ~0x20);
                }
                if (xc != yc) {
                    // The result is the difference of the folded characters, not just its sign.
                    // For example, "abc" against "ABD" gives 'C' minus 'D', which is -1.
                    return xc - yc;
                }
                // An embedded null character ends the comparison with x as the greater.
                if (yc == '\0') {
                    return 1;
                }
            }
            if (x.Length < y.Length) {
                return -1;
            }
            return 0;
        }

        /// <summary>
        /// Determines if two attribute names are the same.
        /// </summary>
        /// <param name="x">
        /// The first name to compare.
        /// </param>
        /// <param name="y">
        /// The second name to compare.
        /// </param>
        /// <returns>
        /// <c>true</c> if the names are the same, <c>false</c> otherwise.
        /// </returns>
        public bool Equals(string x, string y)
        {
            return Compare(x, y) == 0;
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <param name="s">
        /// The name for which to get a hash code.
        /// </param>
        /// <returns>
        /// A hash code for the name.
        /// </returns>
        public int GetHashCode(string s)
        {
            int hash = 0;
            for (int i = 0; i < s.Length; i++) {
			    // Bit 0x20 is cleared on every character, not only on letters, so names that
			    // differ only in case hash alike, as Equals requires. A null s throws
			    // NullReferenceException.
			    hash ^= (hash << 1) ^ (s[i] & ~0x20);
            }
            // Overflow wraps silently under the default unchecked arithmetic.
            return hash;
        }
    }
}
