using System;
using System.Collections.Generic;
using System.Security.Principal;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
	/// <summary>
	/// Represents an LDAP filter.
	/// </summary>
	public abstract class LdapFilter : ICloneable
	{
		// --- Members ---

		private static readonly LdapFilter _emptyFilter = new LdapEmptyFilter();

		// --- Construction and initialization ---

		protected LdapFilter()
		{
		}

		// --- Properties ---

		/// <summary>
		/// Gets an empty filter, which matches every result.
		/// </summary>
		public static LdapFilter Empty
		{
			// Always the same instance, so the combinators below can recognise it by reference and
			// drop it.
			get { return _emptyFilter; }
		}

		// --- Methods ---

		public abstract string Evaluate();

		/// <summary>
		/// Makes a deep copy of the filter.
		/// </summary>
		/// <returns>
		/// The copy of the filter.
		/// </returns>
		public abstract object Clone();

		/// <summary>
		/// Creates a filter defined by the specified string.
		/// </summary>
		/// <param name="filterString">
		/// The string that defines the filter. The string must be a
		/// valid LDAP query filter enclosed in parentheses.
		/// </param>
		/// <returns>
		/// The newly created filter.
		/// </returns>
		public static LdapFilter String(string filterString)
		{
			// Null and empty strings map to the shared empty filter rather than to a string filter
			// that evaluates to nothing.
			if (string.IsNullOrEmpty(filterString))
				return Empty;

			// Validation runs before construction, so a malformed string throws
			// LdapFilterException and no filter object is created.
			ValidateFilter(filterString);
			return new LdapStringFilter(filterString);
		}

		/// <summary>
		/// Creates a filter representing a negation of an inner filter.
		/// </summary>
		/// <param name="innerFilter">
		/// The filter being negated.
		/// </param>
		/// <returns>
		/// The newly created filter.
		/// </returns>
		public static LdapFilter Not(LdapFilter innerFilter)
		{
			if (innerFilter == null)
				throw new ArgumentNullException("innerFilter");

			// Only the shared instance is recognised here; another filter that happens to evaluate
			// to an empty string is still wrapped.
			if (object.ReferenceEquals(innerFilter, Empty))
				return Empty;	// the negation of the empty filter is still the empty filter

			return new LdapNotFilter(innerFilter);
		}

		/// <summary>
		/// Creates a filter representing a logical AND combination of
		/// specified collection of filters.
		/// </summary>
		/// <param name="filters">
		/// The array of filters forming the combination. The function creates an
		/// internal copy of the collection, so the original collection can be
		/// modified without changing the resulting filter. Filter objects
		/// contained in the collection, however, must not be modified.
		/// </param>
		/// <returns>
		/// The newly created filter. If the combinition is empty or does not
		/// comprise any non-empty elements, then the empty filter is returned. If
		/// the combination has exactly one non-empty filter, then that filter is
		/// returned, thus optimizing the operation.
		/// </returns>
		public static LdapFilter And(IList<LdapFilter> filters)
		{
			if (filters == null)
				throw new ArgumentNullException("filters");

			if (filters.Count == 0)
				return Empty;

			// The copy keeps the result independent of later changes to the caller's list, and
			// removing empty filters avoids emitting "()" terms inside the combination.
			List<LdapFilter> normalizedFilters = new List<LdapFilter>();
			foreach (LdapFilter filter in filters)
			{
				if (!object.ReferenceEquals(filter, Empty))
					normalizedFilters.Add(filter);
			}

			if (normalizedFilters.Count == 0)
				return Empty;

			// A single surviving filter is returned as is rather than wrapped, so the caller gets
			// back the very object it passed in.
			if (normalizedFilters.Count == 1)
				return normalizedFilters[0];

			return new LdapComplexFilter(LdapComplexFilterType.And, normalizedFilters);
		}

		/// <summary>
		/// The AND of the filters given one by one.
		/// </summary>
		public static LdapFilter And(params LdapFilter[] filters)
		{
			return And((IList<LdapFilter>)filters);
		}

		/// <summary>
		/// Creates a filter representing a logical OR combination of
		/// specified collection of filters.
		/// </summary>
		/// <param name="filters">
		/// The array of filters forming the combination. The function creates an
		/// internal copy of the collection, so the original collection can be
		/// modified without changing the resulting filter. Filter objects
		/// contained in the collection, however, must not be modified.
		/// </param>
		/// <returns>
		/// The newly created filter. If the combinition is empty or does not
		/// comprise any non-empty elements, then the empty filter is returned. If
		/// the combination has exactly one non-empty filter, then that filter is
		/// returned, thus optimizing the operation.
		/// </returns>
		public static LdapFilter Or(IList<LdapFilter> filters)
		{
			if (filters == null)
				throw new ArgumentNullException("filters");

			if (filters.Count == 0)
				return Empty;

			// Same normalisation as And: the caller's list is copied and empty filters are dropped
			// by reference.
			List<LdapFilter> normalizedFilters = new List<LdapFilter>();
			foreach (LdapFilter filter in filters)
			{
				if (!object.ReferenceEquals(filter, Empty))
					normalizedFilters.Add(filter);
			}

			if (normalizedFilters.Count == 0)
				return Empty;

			// With one operand the OR is redundant and that filter is returned unwrapped.
			if (normalizedFilters.Count == 1)
				return normalizedFilters[0];

			return new LdapComplexFilter(LdapComplexFilterType.Or, normalizedFilters);
		}

		/// <summary>
		/// The OR of the filters given one by one.
		/// </summary>
		public static LdapFilter Or(params LdapFilter[] filters)
		{
			return Or((IList<LdapFilter>)filters);
		}

		/// <summary>
		/// Creates a filter that matches attributes of an LDAP entry
		/// against the specified value for the given attribute name.
		/// </summary>
		/// <param name="attributeName">
		/// Specifies the LDAP display name of the attribute to test.
		/// </param>
		/// <param name="attributeValue">
		/// The value of the attribute to compare against.
		/// </param>
		/// <returns>
		/// The newly created filter.
		/// </returns>
		/// <remarks>
		/// The created filter will match the LDAP entry if it has the
		/// specified attributes and the value of each attribute equals
		/// to the specified value for the same attribute.
		/// </remarks>
		public static LdapFilter AttributeEqual(string attributeName, string attributeValue)
		{
			return new LdapAttributeMatchFilter(
				LdapOperatorType.Equal, attributeName, attributeValue);
		}

		/// <summary>
		/// Creates a filter that matches attributes of an LDAP entry
		/// against the specified value for the given attribute name.
		/// </summary>
		/// <param name="attributeName">
		/// Specifies the LDAP display name of the attribute to test.
		/// </param>
		/// <param name="attributeValue">
		/// The value of the attribute to compare against.
		/// </param>
		/// <returns>
		/// The newly created filter.
		/// </returns>
		/// <remarks>
		/// The created filter will match the LDAP entry if it has the
		/// specified attributes and the value of each attribute is less
		/// than or equal to the specified value for the same attribute.</remarks>
		public static LdapFilter AttributeLesserOrEqual(string attributeName, string attributeValue)
		{
			return new LdapAttributeMatchFilter(
				LdapOperatorType.LesserOrEqual, attributeName, attributeValue);
		}

		/// <summary>
		/// Creates a filter that matches attributes of an LDAP entry
		/// against the specified value for the given attribute name.
		/// </summary>
		/// <param name="attributeName">
		/// Specifies the LDAP display name of the attribute to test.
		/// </param>
		/// <param name="attributeValue">
		/// The value of the attribute to compare against.
		/// </param>
		/// <returns>
		/// The newly created filter.
		/// </returns>
		/// <remarks>
		/// The created filter will match the LDAP entry if it has the
		/// specified attributes and the value of each attribute is
		/// greater than or equal to the specified value for the same
		/// attribute.
		/// </remarks>
		public static LdapFilter AttributeGreaterOrEqual(string attributeName, string attributeValue)
		{
			return new LdapAttributeMatchFilter(
				LdapOperatorType.GreaterOrEqual, attributeName, attributeValue);
		}

		/// <summary>
		/// Creates a filter that matches attributes of an LDAP entry
		/// against the specified value for the given attribute name.
		/// </summary>
		/// <param name="attributeName">
		/// Specifies the LDAP display name of the attribute to test.
		/// </param>
		/// <param name="octetString">
		/// The value of the attribute to compare against.
		/// </param>
		/// <returns>
		/// The newly created filter.
		/// </returns>
		/// <remarks>
		/// The created filter will match the LDAP entry if it has the
		/// specified attributes and the value of each attribute equals
		/// to the specified value for the same attribute.
		/// </remarks>
		public static LdapFilter AttributeEqual(string attributeName, byte[] octetString)
		{
			return new LdapAttributeMatchFilter(
				LdapOperatorType.Equal, attributeName, octetString);
		}

		/// <summary>
		/// Creates a filter that matches attributes of an LDAP entry
		/// against the specified value for the given attribute name.
		/// </summary>
		/// <param name="attributeName">
		/// Specifies the LDAP display name of the attribute to test.
		/// </param>
		/// <param name="guid">
		/// The value of the attribute to compare against.
		/// </param>
		/// <returns>
		/// The newly created filter.
		/// </returns>
		/// <remarks>
		/// The created filter will match the LDAP entry if it has the
		/// specified attributes and the value of each attribute equals
		/// to the specified value for the same attribute.
		/// </remarks>
		public static LdapFilter AttributeEqual(string attributeName, Guid guid)
		{
			// Guid.ToByteArray stores the first three fields little-endian, so the bytes match the
			// binary form of a GUID attribute rather than the order of the printed text.
			byte[] octetString = guid.ToByteArray();
			return new LdapAttributeMatchFilter(
				LdapOperatorType.Equal, attributeName, octetString);
		}

		/// <summary>
		/// Creates a filter that matches attributes of an LDAP entry
		/// against the specified value for the given attribute name.
		/// </summary>
		/// <param name="attributeName">
		/// Specifies the LDAP display name of the attribute to test.
		/// </param>
		/// <param name="sid">
		/// The value of the attribute to compare against.
		/// </param>
		/// <returns>
		/// The newly created filter.
		/// </returns>
		/// <remarks>
		/// The created filter will match the LDAP entry if it has the
		/// specified attributes and the value of each attribute equals
		/// to the specified value for the same attribute.
		/// </remarks>
		public static LdapFilter AttributeEqual(string attributeName, SecurityIdentifier sid)
		{
			// The buffer is sized from BinaryLength because GetBinaryForm writes exactly that many
			// bytes starting at offset 0.
			byte[] octetString = new byte[sid.BinaryLength];
			sid.GetBinaryForm(octetString, 0);
			return AttributeEqual(attributeName, octetString);
		}

		/// <summary>
		/// Creates a filter that matches attributes of an LDAP entry
		/// against the specified bit flags for the given attribute name.
		/// </summary>
		/// <param name="attributeName">
		/// Specifies the LDAP display name of the attribute to test.
		/// </param>
		/// <param name="flags">
		/// The bit flags to test in the attribute value.
		/// </param>
		/// <returns>
		/// The newly created filter.
		/// </returns>
		/// <remarks>
		/// The created filter will match the LDAP entry if the bitwise AND
		/// of the attribute value and the specified flags is non-zero.
		/// </remarks>
		public static LdapFilter AttributeAnd(string attributeName, string flags)
		{
			return new LdapAttributeMatchFilter(
				LdapOperatorType.BitwiseAnd, attributeName, flags);
		}

		/// <summary>
		/// The integer is formatted with ToString, which follows the current culture's number
		/// format.
		/// </summary>
		public static LdapFilter AttributeAnd(string attributeName, int flags)
		{
			return new LdapAttributeMatchFilter(
				LdapOperatorType.BitwiseAnd, attributeName, flags.ToString());
		}

		/// <summary>
		/// Creates a filter that matches attributes of an LDAP entry
		/// against the specified value for the given attribute name,
		/// traversing linked values.
		/// </summary>
		/// <param name="attributeName">
		/// Specifies the LDAP display name of the attribute to test.
		/// </param>
		/// <param name="attributeValue">
		/// The value of the attribute to compare against.
		/// </param>
		/// <returns>
		/// The newly created filter.
		/// </returns>
		/// <remarks>
		/// The created filter will match the LDAP entry if it has the
		/// specified attributes and the value of each attribute equals
		/// to the specified value for the same attribute.
		/// If the attribute contains a linked value, the filter recursively
		/// searches the object referenced by the attribute and evaluates
		/// the match condition on the given attribute in that object.
		/// The recursive search stops when the filter finds a match for
		/// the attribute.
		/// </remarks>
		public static LdapFilter AttributeChainEqual(string attributeName, string attributeValue)
		{
			return new LdapAttributeMatchFilter(
				LdapOperatorType.Chain, attributeName, attributeValue);
		}

		/// <summary>
		/// Base implementation does nothing; filter types that need normalising override this.
		/// </summary>
		internal virtual void Normalize()
		{
		}

		/// <summary>
		/// Requires the string to start with '(' and end with ')'; the inner text is then checked
		/// separately.
		/// </summary>
		private static void ValidateFilter(string filter)
		{
			if (string.IsNullOrEmpty(filter))
				return;	// empty filter is fine

			// A valid filter must be enclosed in parentheses
			if (filter[0] != '(')
				throw new LdapFilterException(string.Format(@"Invalid filter format: '{0}'", filter));
			if (filter[filter.Length - 1] != ')')
				throw new LdapFilterException(string.Format(@"Invalid filter format: '{0}'", filter));

			// Validate the filter expression between the
			// opening and closing parentheses
			ValidateFilterComp(filter.Substring(1, filter.Length - 2));
		}

		/// <summary>
		/// The first character decides the form: '&amp;' or '|' for a list, '!' for a nested
		/// filter; ValidateItem is then called in every case.
		/// </summary>
		private static void ValidateFilterComp(string filterComp)
		{
			// Indexing at 0 throws IndexOutOfRangeException for "()", because the inner text is
			// empty.
			if (filterComp[0] == '&' || filterComp[0] == '|')
				ValidateFilterList(filterComp.Substring(1));
			if (filterComp[0] == '!')
				ValidateFilter(filterComp.Substring(1));
			ValidateItem(filterComp);
		}

		private static void ValidateFilterList(string filterList)
		{
		}

		private static void ValidateItem(string item)
		{
		}
	}
}
