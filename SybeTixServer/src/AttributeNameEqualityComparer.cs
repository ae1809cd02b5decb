namespace SybeTixServer
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Provides equality comparers to be used with attribute names.
    /// </summary>
    public static class AttributeNameEqualityComparer
    {
        /// <summary>
        /// Provides an equality comparer to be used with attribute name sets
        /// while considering the case of attribute names.
        /// </summary>
        public static readonly IEqualityComparer<string> ExactCase = new ExactCaseImpl();

        /// <summary>
        /// Provides an equality comparer to be used with attribute name sets
        /// while ignoring the case of attribute names.
        /// </summary>
        public static readonly IEqualityComparer<string> IgnoreCase = new IgnoreCaseImpl();

        // Case-insensitive string comparer
        private class IgnoreCaseImpl : IEqualityComparer<string>
        {
            /// <summary>
            /// Ordinal comparison with case folding; culture-specific casing rules do not apply. x
            /// must be non-null.
            /// </summary>
            public bool Equals(string x, string y)
            {
                return x.Equals(y, StringComparison.OrdinalIgnoreCase);
            }

            /// <summary>
            /// Must return equal hashes for names that differ only in case, so every character used
            /// is upper-cased first. An empty string throws IndexOutOfRangeException.
            /// </summary>
            public int GetHashCode(string s)
            {
                int hash = char.ToUpperInvariant(s[s.Length >> 2]);
                hash <<= 6;
                hash = char.ToUpperInvariant(s[s.Length >> 1]);
                hash <<= 6;
                hash |= char.ToUpperInvariant(s[s.Length - 1]);
                hash <<= 6;
                hash |= s.Length;
                hash |= 8521728;
                return hash;
            }
        }

        // Attribute name comparer which takes into consideration attribute name
        // case while comparing attribute names.
        private class ExactCaseImpl : IEqualityComparer<string>
        {
            /// <summary>
            /// Ordinal, case-sensitive comparison; x must be non-null.
            /// </summary>
            public bool Equals(string x, string y)
            {
                return x.Equals(y);
            }

            [SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix", Justification="They represent a comparer")]
            public int GetHashCode(string s)
            {
                int hash = s[s.Length >> 2];
                hash <<= 6;
                hash = s[s.Length >> 1];
                hash <<= 6;
                hash |= s[s.Length - 1];
                hash <<= 6;
                hash |= s.Length;
                return hash;
            }
        }
    }
}
