/*
 * Two shared comparers for attribute names: ExactCase uses ordinal case-sensitive equality,
 * IgnoreCase uses ordinal case-insensitive equality, and both hash from a few characters plus the
 * length.
 */
using System;
using System.Collections.Generic;

namespace SybeTixServer
{
	/// <summary>
	/// Supports comparison of attribute names. 
	/// </summary>
	public static class AttributeNameEqualityComparer
	{
		/// <summary>
		/// Supports case-sensitive comparison of attributes.
		/// </summary>
		public static readonly IEqualityComparer<string> ExactCase = new ExactCaseImpl();

		/// <summary>
		/// Supports case-insensitive comarison of attributes.
		/// </summary>
		public static readonly IEqualityComparer<string> IgnoreCase = new IgnoreCaseImpl();

		#region Case-sensitive comparer
		private class ExactCaseImpl : IEqualityComparer<string>
		{
			public bool Equals(string x, string y)
			{
				// x must not be null; a null y compares unequal.
				return (x.Equals(y));
			}
			public int GetHashCode(string s)
			{
				if (string.IsNullOrEmpty(s))
					return 0;

				// The result comes from the middle and last characters and the length: for "ab" it
				// is ((98 << 6 | 98) << 6) | 2 = 407682.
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
		#endregion

		#region Case-insensitive comparer
		private class IgnoreCaseImpl : IEqualityComparer<string>
		{
			public bool Equals(string x, string y)
			{
				return x.Equals(y, StringComparison.OrdinalIgnoreCase);
			}

			public int GetHashCode(string s)
			{
				if (string.IsNullOrEmpty(s))
					return 0;

				int hash = s[s.Length >> 2];
				hash <<= 6;
				hash = s[s.Length >> 1];
				hash <<= 6;
				hash |= s[s.Length - 1];
				hash <<= 6;
				hash |= s.Length;

				// Sets a fixed bit mask on top of the value computed as in the exact-case
				// comparer.
				hash |= 0x820800;
				return hash;
			}
		}
		#endregion
	}
}
