/*
 * Evaluates the leaf operators of an LDAP filter (equality, approximate, ordering, presence,
 * substrings and bitwise extensible match) against typed ARS attribute values, giving a
 * three-valued True, False or Undefined result. Each operator first checks for the anr
 * pseudo-attribute, which is expanded into an OR of the same test over the schema's ANR attribute
 * names and handed to EvaluateSubfilter. Otherwise the attribute comes from the abstract
 * GetAttribute, and a null attribute yields False. Most filter text passes through the overridable
 * AdjustFilterValue hook and is unescaped per attribute type before comparing. The concrete
 * collection evaluator supplies an ArsAttributeCollection as the context and looks attributes up
 * by name.
 */
using System;
using System.Diagnostics;

namespace SybeTixServer
{
    /// <summary>
    /// Encapsulates the common functionality of evaluators that apply an LDAP filter
    /// to a set of source ARS attributes.
    /// </summary>
    public abstract class LdapFilterArsAttributeEvaluator : LdapFilterEvaluator
    {
        #region Construction

        /// <summary>
        /// Schema given to the constructor; read through the Schema property by the objectCategory
        /// equality test and by the two ANR expansions.
        /// </summary>
        private Schema _schema;

        /// <summary>
        /// Maps an evaluation context and attribute name to the attribute to test; a null return is
        /// treated as an absent attribute and gives False in each operator below.
        /// </summary>
        protected abstract ArsAttribute GetAttribute(object context, string name);

        /// <summary>
        /// Initializes a new instance of the <see cref="LdapFilterArsAttributeEvaluator"/> class
        /// with a specified schema. 
        /// </summary>
        /// <param name="schema">The schema to use.</param>
        protected LdapFilterArsAttributeEvaluator(Schema schema)
        {
            _schema = schema;
        }

        #endregion

        protected Schema Schema
        {
            get { return _schema; }
        }

        #region LdapFilterEvaluator overrides

        /// <summary>
        /// Hook that lets a subclass rewrite a filter value for a given attribute name before it is
        /// unescaped; the default returns it unchanged. Equality, approximate and both ordering
        /// tests call it once on the whole value before the anr check, and the string branch of
        /// substring matching calls it on each piece, but octet-string substrings and extensible
        /// match do not call it.
        /// </summary>
        protected virtual string AdjustFilterValue(string name, string filter)
        {
            return filter;
        }

        /// <summary>
        /// The order of checks matters: anr is routed away before lookup, a missing attribute gives
        /// False before the objectCategory special case, and only then is the value typed. For
        /// multi-valued attributes the result is True as soon as any one value equals the filter
        /// value.
        /// </summary>
        protected override LdapFilterResult EvaluateEqualityMatch(string name, string filter, object context)
        {
            filter = AdjustFilterValue(name, filter);
            // anr is not a stored attribute, so it must be caught before GetAttribute; the
            // expanded comparisons receive the value already passed through AdjustFilterValue.
            if (String.Equals(name, LdapFilterUtils.ldapAnr, StringComparison.OrdinalIgnoreCase))
                return EvaluateAnrComparisonMatch(name, filter, context, LdapFilterOperator.EqualityMatch);

            ArsAttribute attribute = GetAttribute(context, name);
            if (attribute == null)
                return LdapFilterResult.False;

            // objectCategory gets its own rule that accepts either a full DN or a class name; see
            // EvaluateObjectCategoryEqualityMatch.
            if (String.Equals(name, AttributeNames.objectCategory, StringComparison.OrdinalIgnoreCase))
                return EvaluateObjectCategoryEqualityMatch(filter, attribute);

            switch (attribute.Type)
            {
                case ArsAttributeType.String:
                    {
                        // Unescaped once outside the loop and compared ordinally ignoring case, so
                        // a filter value ABC matches a stored abc.
                        string strValue = LdapFilter.UnescapeStringValue(filter);
                        foreach (string value in attribute)
                        {
                            if (String.Equals(value, strValue, StringComparison.OrdinalIgnoreCase))
                                return LdapFilterResult.True;
                        }
                        return LdapFilterResult.False;
                    }

                case ArsAttributeType.OctetString:
                    {
                        // Binary values must match byte for byte with equal length; a stored value
                        // of a different length is skipped rather than prefix-compared.
                        byte[] binValue = LdapFilter.UnescapeBinaryValue(filter);
                        foreach (byte[] value in attribute)
                        {
                            if (value.Length == binValue.Length)
                            {
                                bool same = true;
                                for (int i = 0;  i < value.Length; i++)
                                {
                                    if (value[i] != binValue[i])
                                    {
                                        same = false;
                                        break;
                                    }
                                }
                                if (same)
                                    return LdapFilterResult.True;
                            }
                        }
                        return LdapFilterResult.False;
                    }

                case ArsAttributeType.Boolean:
                    {
                        bool boolValue;
                        // Boolean.TryParse accepts true or false in any letter case; on a parse
                        // failure the break leads to the False at the end of the method, not to
                        // Undefined as in the ordering tests.
                        if (Boolean.TryParse(LdapFilter.UnescapeStringValue(filter), out boolValue))
                        {
                            foreach (bool value in attribute)
                            {
                                if (value == boolValue)
                                    return LdapFilterResult.True;
                            }
                            return LdapFilterResult.False;
                        }
                        break;
                    }

                case ArsAttributeType.Integer:
                    {
                        int intValue;
                        // A value outside Int32 range, such as 3000000000, fails to parse here and
                        // ends as False; LargeInteger attributes parse with Int64 instead.
                        if (Int32.TryParse(LdapFilter.UnescapeStringValue(filter), out intValue))
                        {
                            foreach (int value in attribute)
                            {
                                if (value == intValue)
                                    return LdapFilterResult.True;
                            }
                            return LdapFilterResult.False;
                        }
                        break;
                    }

                case ArsAttributeType.LargeInteger:
                    {
                        long longValue = 0;
                        if (Int64.TryParse(LdapFilter.UnescapeStringValue(filter), out longValue))
                        {
                            foreach (long value in attribute)
                            {
                                if (value == longValue)
                                    return LdapFilterResult.True;
                            }
                            return LdapFilterResult.False;
                        }
                        break;
                    }

                case ArsAttributeType.DateTime:
                    {
                        DateTime timeValue;
                        // Turning the filter text into a DateTime is left to
                        // LdapFilter.ConvertToDateTime; DateTime equality then compares ticks
                        // only, so the Kind of either value is ignored.
                        if (LdapFilter.ConvertToDateTime(LdapFilter.UnescapeStringValue(filter), out timeValue))
                        {
                            foreach (DateTime value in attribute)
                            {
                                if (value == timeValue)
                                    return LdapFilterResult.True;
                            }
                            return LdapFilterResult.False;
                        }
                        break;
                    }

                // ObjectClass attributes and any type without a case give Undefined, since no
                // typed comparison exists for them here.
                case ArsAttributeType.ObjectClass:
                default:
                    return LdapFilterResult.Undefined;
            }

            // Only reached through a break, that is when the filter text could not be parsed for a
            // Boolean, Integer, LargeInteger or DateTime attribute.
            return LdapFilterResult.False;
        }

        /// <summary>
        /// Ordering tests only work on a single-valued attribute: each typed branch requires Count
        /// == 1, and a multi-valued or empty attribute, an unparsable value or an unsupported type
        /// falls through to Undefined rather than False.
        /// </summary>
        protected override LdapFilterResult EvaluateGreaterOrEqual(string name, string filter, object context)
        {
            filter = AdjustFilterValue(name, filter);
            if (String.Equals(name, LdapFilterUtils.ldapAnr, StringComparison.OrdinalIgnoreCase))
                return EvaluateAnrComparisonMatch(name, filter, context, LdapFilterOperator.GreaterOrEqual);

            ArsAttribute attribute = GetAttribute(context, name);
            if (attribute == null)
                return LdapFilterResult.False;

            switch (attribute.Type)
            {
                case ArsAttributeType.Integer:
                    int intValue;
                    if (Int32.TryParse(LdapFilter.UnescapeStringValue(filter), out intValue) && (attribute.Count == 1))
                    {
                        if (attribute.IntegerValue >= intValue)
                            return LdapFilterResult.True;

                        return LdapFilterResult.False;
                    }
                    break;

                case ArsAttributeType.LargeInteger:
                    long longValue = 0;
                    if (Int64.TryParse(LdapFilter.UnescapeStringValue(filter), out longValue) && (attribute.Count == 1))
                    {
                        if (attribute.LargeIntegerValue >= longValue)
                            return LdapFilterResult.True;

                        return LdapFilterResult.False;
                    }
                    break;

                case ArsAttributeType.String:
                    string stringValue = LdapFilter.UnescapeStringValue(filter);
                    if (attribute.Count == 1)
                    {
                        // Ordinal, case-insensitive comparison: a stored beta against a filter
                        // value ALPHA compares positive, so the result is True.
                        int comparisonResult = String.Compare(attribute.StringValue, stringValue, StringComparison.OrdinalIgnoreCase);
                        if (comparisonResult >= 0)
                            return LdapFilterResult.True;

                        return LdapFilterResult.False;
                    }
                    break;

                case ArsAttributeType.OctetString:
                    // The filter bytes are compared lexicographically with the 16 bytes of the
                    // attribute's GuidValue, and the first differing byte decides; for example,
                    // stored bytes 0A 05 against filter bytes 0A 03 differ at index 1, and 05 > 03
                    // gives True.
                    byte[] binValue = LdapFilter.UnescapeBinaryValue(filter);
                    if (attribute.Count == 1)
                    {
                        byte[] valueData = attribute.GuidValue.ToByteArray();
                        int commonLength = Math.Min(valueData.Length, binValue.Length);
                        for (int i = 0; i < commonLength; i++)
                        {
                            if (valueData[i] != binValue[i])
                            {
                                if (valueData[i].CompareTo(binValue[i]) > 0)
                                    return LdapFilterResult.True;
                                
                                return LdapFilterResult.False;
                            }
                        }

                        // When one side is a prefix of the other, the longer array counts as
                        // greater: a filter longer than 16 bytes with equal leading bytes gives
                        // False, and an equal or shorter one gives True.
                        if (valueData.Length < binValue.Length)
                            return LdapFilterResult.False;

                        return LdapFilterResult.True;
                    }
                    break;

                case ArsAttributeType.Boolean:
                    bool boolValue;
                    if (Boolean.TryParse(LdapFilter.UnescapeStringValue(filter), out boolValue) && (attribute.Count == 1))
                    {
                        // bool.CompareTo orders false before true, so a stored true satisfies any
                        // boolean filter value and a stored false only satisfies false.
                        if (attribute.BooleanValue.CompareTo(boolValue) >= 0)
                            return LdapFilterResult.True;

                        return LdapFilterResult.False;
                    }
                    break;

                case ArsAttributeType.DateTime:
                    DateTime timeValue;
                    if (LdapFilter.ConvertToDateTime(LdapFilter.UnescapeStringValue(filter), out timeValue) && (attribute.Count == 1))
                    {
                        if (attribute.DateTimeValue >= timeValue)
                            return LdapFilterResult.True;

                        return LdapFilterResult.False;
                    }
                    break;
            }

            // Reached for every case that broke out of the switch and for types with no case,
            // including ObjectClass.
            return LdapFilterResult.Undefined;
        }

        /// <summary>
        /// Mirror image of EvaluateGreaterOrEqual with each comparison reversed; the same
        /// single-value rule and Undefined fallbacks apply.
        /// </summary>
        protected override LdapFilterResult EvaluateLessOrEqual(string name, string filter, object context)
        {
            filter = AdjustFilterValue(name, filter);
            if (String.Equals(name, LdapFilterUtils.ldapAnr, StringComparison.OrdinalIgnoreCase))
                return EvaluateAnrComparisonMatch(name, filter, context, LdapFilterOperator.LessOrEqual);

            ArsAttribute attribute = GetAttribute(context, name);
            if (attribute == null)
                return LdapFilterResult.False;

            switch (attribute.Type)
            {
                case ArsAttributeType.Integer:
                    int intValue;
                    if (Int32.TryParse(LdapFilter.UnescapeStringValue(filter), out intValue) && (attribute.Count == 1))
                    {
                        if (attribute.IntegerValue <= intValue)
                            return LdapFilterResult.True;

                        return LdapFilterResult.False;
                    }
                    break;

                case ArsAttributeType.LargeInteger:
                    long longValue = 0;
                    if (Int64.TryParse(LdapFilter.UnescapeStringValue(filter), out longValue) && (attribute.Count == 1))
                    {
                        if (attribute.LargeIntegerValue <= longValue)
                            return LdapFilterResult.True;

                        return LdapFilterResult.False;
                    }
                    break;

                case ArsAttributeType.String:
                    string stringValue = LdapFilter.UnescapeStringValue(filter);
                    if (attribute.Count == 1)
                    {
                        int comparisonResult = String.Compare(attribute.StringValue, stringValue, StringComparison.OrdinalIgnoreCase);
                        if (comparisonResult <= 0)
                            return LdapFilterResult.True;

                        return LdapFilterResult.False;
                    }
                    break;

                case ArsAttributeType.OctetString:
                    byte[] binValue = LdapFilter.UnescapeBinaryValue(filter);
                    if (attribute.Count == 1)
                    {
                        byte[] valueData = attribute.GuidValue.ToByteArray();
                        int commonLength = Math.Min(valueData.Length, binValue.Length);
                        for (int i = 0; i < commonLength; i++)
                        {
                            if (valueData[i] != binValue[i])
                            {
                                if (valueData[i].CompareTo(binValue[i]) < 0)
                                    return LdapFilterResult.True;
                                
                                return LdapFilterResult.False;
                            }
                        }

                        // With equal leading bytes, the stored bytes count as less or equal only
                        // when they are not longer than the filter, so a filter shorter than 16
                        // bytes that matches the prefix gives False.
                        if (valueData.Length > binValue.Length)
                            return LdapFilterResult.False;

                        return LdapFilterResult.True;
                    }
                    break;

                case ArsAttributeType.Boolean:
                    bool boolValue;
                    if (Boolean.TryParse(LdapFilter.UnescapeStringValue(filter), out boolValue) && (attribute.Count == 1))
                    {
                        // A stored false satisfies any boolean filter value here, while a stored
                        // true only satisfies true.
                        if (attribute.BooleanValue.CompareTo(boolValue) <= 0)
                            return LdapFilterResult.True;

                        return LdapFilterResult.False;
                    }
                    break;

                case ArsAttributeType.DateTime:
                    DateTime timeValue;
                    if (LdapFilter.ConvertToDateTime(LdapFilter.UnescapeStringValue(filter), out timeValue) && (attribute.Count == 1))
                    {
                        if (attribute.DateTimeValue <= timeValue)
                            return LdapFilterResult.True;

                        return LdapFilterResult.False;
                    }
                    break;
            }

            return LdapFilterResult.Undefined;
        }

        /// <summary>
        /// Presence needs a non-null attribute with at least one value, so an attribute returned
        /// with zero values counts as absent; presence on anr is handed off and is always False.
        /// </summary>
        protected override LdapFilterResult EvaluatePresent(string name, object context)
        {
            if (String.Equals(name, LdapFilterUtils.ldapAnr, StringComparison.OrdinalIgnoreCase))
                return EvaluateAnrPresentMatch(name, context);

            ArsAttribute attribute = GetAttribute(context, name);
            if ((attribute != null) && (attribute.Count > 0))
                return LdapFilterResult.True;

            return LdapFilterResult.False;
        }

        /// <summary>
        /// Matches the pattern initial*any1*...*final against each value of a String or OctetString
        /// attribute and succeeds on the first value that fits; an attribute with no values gives
        /// False and other types give Undefined. The anr name is expanded first, as for the
        /// comparisons.
        /// </summary>
        protected override LdapFilterResult EvaluateSubstrings(string name, LdapSubstrings filter, object context)
        {
            if (String.Equals(name, LdapFilterUtils.ldapAnr, StringComparison.OrdinalIgnoreCase))
                return EvaluateAnrSubstringMatch(name, filter, context);

            ArsAttribute attribute = GetAttribute(context, name);
            if (attribute == null)
                return LdapFilterResult.False;

            switch (attribute.Type)
            {
                case ArsAttributeType.String:
                {
                    foreach (string value in attribute)
                    {
                        // Verify the initial substring is a fixed match
                        string s = LdapFilter.UnescapeStringValue(AdjustFilterValue(name, filter.Initial));
                        // An empty initial piece, as from a filter that starts with an asterisk,
                        // matches every value, since StartsWith with an empty string is true.
                        if (!value.StartsWith(s, StringComparison.OrdinalIgnoreCase))
                            continue;

                        // Verify any internal substrings occurred in the right order.
                        bool ok = true;
                        // index is where the last middle piece was found and start is that piece's
                        // length, so each search resumes just after the previous match; the first
                        // search starts right after the initial piece. minLength sums the lengths
                        // of all pieces matched so far.
                        int index = 0;
                        int start = s.Length;
                        int minLength = s.Length;
                        foreach (string internalSubstring in filter.Any)
                        {
                            string substring = LdapFilter.UnescapeStringValue(AdjustFilterValue(name, internalSubstring));
                            // The start position never exceeds the value length, since it is the
                            // end of a piece already found inside the value. Example: value abcdef
                            // with pattern ab*d*f finds d at 3 searching from 2, and start then
                            // becomes 1.
                            index = value.IndexOf(substring, index + start, StringComparison.OrdinalIgnoreCase);
                            if (index < 0)
                            {
                                ok = false;
                                break;
                            }
                            start = substring.Length;
                            minLength += substring.Length;
                        }
                        if (!ok)
                            continue;

                        // Verify the final substring is a matched fixed tail
                        string t = LdapFilter.UnescapeStringValue(AdjustFilterValue(name, filter.Final));
                        // Continuing the example, minLength is 2 + 1 + 1 = 4, which fits in 6
                        // characters, and the value ends with f, so the result is True.
                        minLength += t.Length;
                        if ((minLength <= value.Length) && value.EndsWith(t, StringComparison.OrdinalIgnoreCase))
                            return LdapFilterResult.True;
                    }
                    return LdapFilterResult.False;
                }

                case ArsAttributeType.OctetString:
                {
                    // The binary branch follows the same steps, but it unescapes the pieces as
                    // bytes and does not pass them through AdjustFilterValue.
                    foreach (byte[] value in attribute)
                    {
                        // Verify the initial substring is a fixed match
                        byte[] s = LdapFilter.UnescapeBinaryValue(filter.Initial);
                        // ByteArraysEqual returns true when s is empty, so an empty initial piece
                        // matches any binary value.
                        if (!ByteArraysEqual(value, 0, s, 0, s.Length))
                            continue;

                        // Verify any internal substrings occurred in the right order.
                        bool ok = true;
                        int index = 0;
                        int start = s.Length;
                        int minLength = s.Length;
                        foreach (string internalSubstring in filter.Any)
                        {
                            byte[] substring = LdapFilter.UnescapeBinaryValue(internalSubstring);
                            // IndexOfByteSubstring returns the start offset of the next occurrence
                            // at or after the given position, or -1, which rejects this value.
                            index = IndexOfByteSubstring(value, substring, index + start);
                            if (index < 0)
                            {
                                ok = false;
                                break;
                            }
                            start = substring.Length;
                            minLength += substring.Length;
                        }
                        if (!ok)
                            continue;

                        // Verify the final substring is a matched fixed tail
                        byte[] t = LdapFilter.UnescapeBinaryValue(filter.Final);
                        // The final piece is compared at the very end of the value, from
                        // value.Length - t.Length, so an empty final piece matches whenever the
                        // length check holds.
                        minLength += t.Length;
                        // minLength stops the final bytes from reaching back before the position
                        // where the prior pieces end.
                        if ((minLength <= value.Length) && ByteArraysEqual(value, value.Length - t.Length, t, 0, t.Length))
                            return LdapFilterResult.True;
                    }
                    return LdapFilterResult.False;
                }
            }

            // Integer, Boolean, DateTime and other types have no substring rule here and give
            // Undefined.
            return LdapFilterResult.Undefined;
        }

        /// <summary>
        /// Approximate match is treated exactly as equality, including the anr and objectCategory
        /// handling.
        /// </summary>
        protected override LdapFilterResult EvaluateApproximateMatch(string name, string filter, object context)
        {
            return EvaluateEqualityMatch(name, filter, context);
        }

        /// <summary>
        /// Supports only the bitwise AND and OR matching rules, recognised by the suffix of name.
        /// The filter value must parse as Int64, or the result is Undefined, and this is checked
        /// before the attribute is looked up. Unlike the other comparisons, the value is not passed
        /// through AdjustFilterValue.
        /// </summary>
        protected override LdapFilterResult EvaluateExtensibleMatch(string name, string filter, object context)
        {
            if (String.Equals(name, LdapFilterUtils.ldapAnr, StringComparison.OrdinalIgnoreCase))
                return EvaluateAnrComparisonMatch(name, filter, context, LdapFilterOperator.ExtensibleMatch);

            long intValue = 0;
            if (!Int64.TryParse(LdapFilter.UnescapeStringValue(filter), out intValue))
                return LdapFilterResult.Undefined;

            // name also carries the matching rule, so the attribute name used for lookup comes
            // from LdapFilterUtils.ProcessAttributeName.
            string attributeName = LdapFilterUtils.ProcessAttributeName(name);
            ArsAttribute attribute = GetAttribute(context, attributeName); 
            if (attribute == null)
                return LdapFilterResult.False;

            // Bitwise AND needs every bit of the filter value to be set: stored 6 (binary 110)
            // with filter 2 gives 6 & 2 = 2, so True; with filter 3 it gives 2, not 3, so False.
            if (name.EndsWith(LdapFilterUtils.ldapMatchingRuleBitAND) && ((attribute.IntegerValue & intValue) == intValue))
                return LdapFilterResult.True;

            // Bitwise OR needs any shared bit: stored 6 with filter 1 gives 0, so False; with
            // filter 3 it gives 2, so True. A name with neither rule suffix ends as False.
            if (name.EndsWith(LdapFilterUtils.ldapMatchingRuleBitOR) && ((attribute.IntegerValue & intValue) != 0))
                return LdapFilterResult.True;

            return LdapFilterResult.False;
        }

        #endregion

        /// <summary>
        /// Compares count bytes starting at beginIndex1 in array1 with count bytes starting at
        /// beginIndex2 in array2.
        /// </summary>
        static bool ByteArraysEqual(byte[] array1, int beginIndex1, byte[] array2, int beginIndex2, int count)
        {
            // Returns false when either side has fewer than count elements left from its start
            // index; a count of zero always compares equal.
            if ((array1.Length - beginIndex1 < count)
            || (array2.Length - beginIndex2 < count))
                return false;
            for (int i = 0; i < count; i++)
            {
                if (array1[beginIndex1 + i] != array2[beginIndex2 + i])
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Finds the first position at or after beginIndex where substring occurs in value, or -1.
        /// Array.IndexOf jumps to the next occurrence of the first byte and ByteArraysEqual checks
        /// the rest. Example: value 01 02 01 03 and substring 01 03 from 0: the candidate at 0
        /// fails on 02, the next at 2 matches, so 2 is returned.
        /// </summary>
        static int IndexOfByteSubstring(byte[] value, byte[] substring, int beginIndex)
        {
            // An empty piece matches where the search starts, so empty middle pieces from
            // consecutive asterisks pass.
            if (substring.Length == 0)
                return beginIndex;
            for (int i = beginIndex; i + substring.Length <= value.Length; i++)
            {
                // A candidate too near the end to hold the whole substring fails the length check
                // in ByteArraysEqual, and the loop condition then ends the search.
                i = Array.IndexOf<byte>(value, substring[0], i);
                if (i < 0)
                    return -1;
                if (ByteArraysEqual(value, i + 1, substring, 1, substring.Length -1))
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// A filter value containing = is treated as a full DN and compared with the stored value,
        /// ignoring case. Otherwise the value is looked up as a class in the schema: an unknown
        /// class logs a trace warning and gives Undefined, and a known class matches when the
        /// rdnValue that DNUtils.SplitDN extracts from the stored value equals the common name of
        /// the class's DefaultObjectCategory, ignoring case.
        /// </summary>
        private LdapFilterResult EvaluateObjectCategoryEqualityMatch(string filter, ArsAttribute attribute)
        {
            string unescapedFilterValue = LdapFilter.UnescapeStringValue(filter);
            if (unescapedFilterValue.Contains("="))
            {
                if (String.Equals(attribute.StringValue, unescapedFilterValue, StringComparison.OrdinalIgnoreCase))
                    return LdapFilterResult.True;

                return LdapFilterResult.False;
            }
            else
            {
                ClassSchema objectClass = Schema.GetClass(unescapedFilterValue);
                if (objectClass == null)
                {
                    Trace.TraceWarning("[schemaClass == null : {0}]", AttributeNames.objectCategory);
                    return LdapFilterResult.Undefined;
                }
                string rdnType, rdnValue, domainName;
                DNUtils.SplitDN(attribute.StringValue, out rdnType, out rdnValue, out domainName);
                if (String.Equals(rdnValue, objectClass.DefaultObjectCategory.CommonName, StringComparison.OrdinalIgnoreCase))
                {
                    return LdapFilterResult.True;
                }
                else
                {
                    return LdapFilterResult.False;
                }
            }
        }

        /// <summary>
        /// Expands anr into an OR of the same operator and value over each name in
        /// Schema.AnrAttributeNames, in list order, and hands that composite to EvaluateSubfilter
        /// with the same context.
        /// </summary>
        private LdapFilterResult EvaluateAnrComparisonMatch(string name, string filter, object context, LdapFilterOperator ldapOperator)
        {
            LdapFilter[] attributeFilters = new LdapFilter[Schema.AnrAttributeNames.Count];
            int i = 0;
            foreach (string attributeName in Schema.AnrAttributeNames)
            {
                attributeFilters[i] = LdapFilter.CreateComparison(attributeName, ldapOperator, filter);
                i++;
            }
            LdapFilter anrFilter = LdapFilter.CreateComposite(LdapFilterOperator.Or, attributeFilters);
            return EvaluateSubfilter(anrFilter, context);
        }

        /// <summary>
        /// Same expansion for substring filters: each ANR attribute gets a substrings filter built
        /// from the same LdapSubstrings instance.
        /// </summary>
        private LdapFilterResult EvaluateAnrSubstringMatch(string name, LdapSubstrings filter, object context)
        {
            LdapFilter[] attributeFilters = new LdapFilter[Schema.AnrAttributeNames.Count];
            int i = 0;
            foreach (string attributeName in Schema.AnrAttributeNames)
            {
                attributeFilters[i] = LdapFilter.CreateSubstrings(attributeName, filter);
                i++;
            }
            LdapFilter anrFilter = LdapFilter.CreateComposite(LdapFilterOperator.Or, attributeFilters);
            return EvaluateSubfilter(anrFilter, context);
        }

        /// <summary>
        /// Presence on anr is never satisfied; the name and context are ignored.
        /// </summary>
        private LdapFilterResult EvaluateAnrPresentMatch(string name, object context)
        {
            return LdapFilterResult.False;
        }

    }

    /// <summary>
    /// Evaluates an LDAP filter against ARS attribute collections.
    /// </summary>
    public class LdapFilterArsAttributeCollectionEvaluator : LdapFilterArsAttributeEvaluator
    {
        public LdapFilterArsAttributeCollectionEvaluator(Schema schema)
            : base (schema)
        { }

        #region LdapFilterEvaluator overrides
        
        /// <summary>
        /// Entry point: the attribute collection becomes the context that EvaluateSubfilter passes
        /// down to each operator and on to GetAttribute.
        /// </summary>
        public LdapFilterResult Evaluate(LdapFilter filter, ArsAttributeCollection result)
        {
            return EvaluateSubfilter(filter, result);
        }

        /// <summary>
        /// The context must be an ArsAttributeCollection, or the cast throws InvalidCastException;
        /// whatever the indexer returns for name is used as is, and the callers treat null as an
        /// absent attribute.
        /// </summary>
        protected override ArsAttribute GetAttribute(object context, string name)
        {
            ArsAttributeCollection result = (ArsAttributeCollection)context;
            return result[name];
        }

        #endregion
    }
}
