using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Text;

namespace SybeTixServer
{
    /// <summary>
    /// Immutable node of a filter tree. A node is either composite (And, Or, Not), with children in
    /// _subfilters and an empty name, or simple, with an attribute name and a raw value. Redundant
    /// outer parentheses are dropped while parsing, so they never produce a node of their own.
    /// </summary>
    public sealed class LdapFilter
    {
        /// <summary>
        /// Maximum allowed depth of nested filters.
        /// </summary>
        private const int MaxDepth = 100;

        /// <summary>
        /// Characters that EscapeStringValue writes as a backslash and two lowercase hex digits of
        /// their code, so '*' becomes "\2a".
        /// </summary>
        static readonly char[] escapedCharacters = { '*', '(', ')', '\\', '\0' };

        LdapFilterOperator _operator;

        LdapSubstrings _substrings;
        /// <summary>
        /// Simple nodes keep this empty array, so recursive walks over _subfilters need no null
        /// check.
        /// </summary>
        LdapFilter[] _subfilters = EmptyArray<LdapFilter>.Instance;
        /// <summary>
        /// An empty name marks a composite node, and GetAttributeNames relies on that to skip it.
        /// </summary>
        string _name = string.Empty;
        string _value = string.Empty;

        LdapFilter()
        {
        }

        /// <summary>
        /// Creates a filter by parsing a string representation.
        /// </summary>
        /// <param name="filter">
        /// A string representation of a filter.
        /// </param>
        /// <returns>
        /// A new filter object corresponding to the specified string.
        /// </returns>
        /// <exception cref="InvalidLdapFilterException">
        /// Invalid string representation of a filter.
        /// </exception>
        public static LdapFilter Parse(string filter)
        {
            LdapFilter f = new LdapFilter();
            // The end index passed down is exclusive and depth starts at 0. A null filter fails on
            // Length before parsing begins.
            f.InternalParse(filter, 0, filter.Length, 0);
            return f;
        }

        /// <summary>
        /// Creates a filter by parsing a substring that represents a filter.
        /// </summary>
        /// <param name="filter">
        /// A string containing a string representation of a filter at the specified position.
        /// </param>
        /// <param name="startIndex">
        /// The start index of a string representation of a filter.
        /// </param>
        /// <param name="length">
        /// The length of a string representation of a filter.
        /// </param>
        /// <returns>
        /// A new filter object corresponding to the specified substring.
        /// </returns>
        /// <exception cref="InvalidLdapFilterException">
        /// Invalid string representation of a filter.
        /// </exception>
        public static LdapFilter Parse(string filter, int startIndex, int length)
        {
            // startIndex equal to the length is allowed here. A zero-length range is still
            // rejected later, because SkipSpaces throws InvalidLdapFilterException on an empty
            // range.
            if (startIndex < 0 || startIndex > filter.Length)
                throw new ArgumentOutOfRangeException("startIndex");
            if (length < 0 || startIndex + length > filter.Length)
                throw new ArgumentOutOfRangeException("length");

            LdapFilter f = new LdapFilter();
            f.InternalParse(filter, startIndex, startIndex + length, 0);
            return f;
        }

        /// <summary>
        /// Creates an LDAP filter that tests presence of an attribute.
        /// </summary>
        /// <param name="name">
        /// An attribute name.
        /// </param>
        /// <returns>
        /// A new LDAP filter.
        /// </returns>
        public static LdapFilter CreatePresent(string name)
        {
            return new LdapFilter { _name = name, _operator = LdapFilterOperator.Present };
        }

        /// <summary>
        /// Creates an LDAP filter that performs a comparison with an attribute value.
        /// </summary>
        /// <param name="name">
        /// An attribute name.
        /// </param>
        /// <param name="op">
        /// A comparison operator.
        /// </param>
        /// <param name="value">
        /// An attribute value to compare with.
        /// </param>
        /// <returns>
        /// A new LDAP filter.
        /// </returns>
        /// <exception cref="ArgumentException">
        /// The filter operator is invalid.
        /// </exception>
        public static LdapFilter CreateComparison(string name, LdapFilterOperator op, string value)
        {
            switch (op)
            {
                case LdapFilterOperator.ApproximateMatch:
                case LdapFilterOperator.EqualityMatch:
                case LdapFilterOperator.GreaterOrEqual:
                case LdapFilterOperator.LessOrEqual:
                case LdapFilterOperator.ExtensibleMatch:
                    break;
                default:
                    throw new ArgumentException("op");
            }

            return new LdapFilter { _name = name, _operator = op, _value = value };
        }

        /// <summary>
        /// Creates an LDAP filter that tests for substrings within an attribute value.
        /// </summary>
        /// <param name="name">
        /// An attribute name.
        /// </param>
        /// <param name="substrings">
        /// A collection of substrings.
        /// </param>
        /// <returns>
        /// A new LDAP filter.
        /// </returns>
        public static LdapFilter CreateSubstrings(string name, LdapSubstrings substrings)
        {
            LdapFilter f = new LdapFilter();
            f._name = name;
            f._operator = LdapFilterOperator.Substrings;
            f._substrings = substrings;
            // Value mirrors the substrings text so that ToString and Value agree with Substrings.
            // With null substrings the value stays empty.
            if (substrings != null)
                f._value = substrings.ToString();

            return f;
        }

        /// <summary>
        /// Creates an LDAP filter that combines a set of filters using a logical operation.
        /// </summary>
        /// <param name="op">
        /// The logical operator.
        /// </param>
        /// <param name="subfilters">
        /// An array of filters to combine.
        /// </param>
        /// <returns>
        /// A new LDAP filter.
        /// </returns>
        /// <exception cref="ArgumentException">
        /// The filter operator is invalid.
        /// </exception>
        public static LdapFilter CreateComposite(LdapFilterOperator op, params LdapFilter[] subfilters)
        {
            switch (op)
            {
                case LdapFilterOperator.And:
                case LdapFilterOperator.Or:
                    break;
                default:
                    throw new ArgumentException("op");
            }

            // The caller's array is stored as is and is not copied, so later changes to it show
            // through Subfilters. With no arguments the node is an empty And or Or.
            return new LdapFilter { _operator = op, _subfilters = subfilters };
        }

        /// <summary>
        /// Creates an LDAP filter that negates another filter.
        /// </summary>
        /// <param name="subfilter">
        /// The filter to negate.
        /// </param>
        /// <returns>
        /// A new LDAP filter.
        /// </returns>
        public static LdapFilter CreateNotFilter(LdapFilter subfilter)
        {
            // The single child always sits at index 0, which WriteToString and the evaluator
            // depend on.
            return new LdapFilter { _operator = LdapFilterOperator.Not, _subfilters = new[] { subfilter } };
        }

        /// <summary>
        /// Gets the operator of this filter.
        /// </summary>
        public LdapFilterOperator Operator
        {
            get { return _operator; }
        }

        /// <summary>
        /// Gets the name of an attribute that this filter references.
        /// </summary>
        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// Gets a value represented by this object. The value typically contains
        /// a value of an attribute that this filter references, or  an asterisk
        /// (*) if this object represents a PresentMatch filter.
        /// </summary>
        public string Value
        {
            get { return _value; }
        }

        /// <summary>
        /// Gets subordinate filters.
        /// </summary>
        public IList<LdapFilter> Subfilters
        {
            get { return _subfilters; }
        }

        /// <summary>
        /// Gets substrings represented by this object.
        /// </summary>
        public LdapSubstrings Substrings
        {
            get { return _substrings; }
        }

        /// <summary>
        /// Scans this filter for attribute names referenced in the filter.
        /// </summary>
        /// <param name="destination">
        /// The collection that receives the names.
        /// </param>
        /// <param name="anrAttributeNames">
        /// The list of attributes to use for substituting the ANR attribute.
        /// </param>
        public void GetAttributeNames(ICollection<string> destination, IList<string> anrAttributeNames)
        {
            // Children are visited first, so names are added in depth-first order, leaves left to
            // right.
            foreach (LdapFilter f in _subfilters)
                f.GetAttributeNames(destination, anrAttributeNames);

            if (_name != string.Empty)
            {
                // "anr" is matched case-insensitively and expands into the supplied list. When
                // that list is null, "anr" falls through and is added like any other name.
                if (string.Equals(_name, "anr", StringComparison.OrdinalIgnoreCase) && anrAttributeNames != null)
                {
                    // Add all attributes involved in the ANR search.
                    foreach (string a in anrAttributeNames)
                    {
                        // The Contains checks keep names unique even when destination is a plain
                        // list. Each check on a list costs a linear scan.
                        if (! destination.Contains(a))
                            destination.Add(a);
                    }
                }
                else
                {
                    // Add a regular filter attribute.
                    string ldapName = LdapFilterUtils.ProcessAttributeName(_name);
                    if (! destination.Contains(ldapName))
                        destination.Add(ldapName);
                }
            }
        }


        void InternalParse(string filter,
            int start, int end, int depth)
        {
            // Each nested parenthesis level or subfilter adds one to depth, so recursion stops at
            // 100 levels. Deeper text is rejected instead of risking stack overflow.
            if (depth >= MaxDepth)
                throw new InvalidLdapFilterException();

            ++depth;

            // Expect parentheses or spaces.
            int next = SkipSpaces(filter, start, end);

            // next is always below end here, since SkipSpaces throws when only spaces remain.
            switch (filter[next])
            {
                case '(':
                    ParseCompositeFilter(filter, next, end, depth);
                    break;
                case '&':
                case '|':
                    // A filter should be parenthesized.
                    throw new InvalidLdapFilterException();
                // A bare operator such as "&(a=1)" has no enclosing parenthesis and is rejected.
                default:
                    ParseSimpleFilter(filter, next, end);
                    break;
            }
        }

        void ParseCompositeFilter(string filter,
            int start, int end, int depth)
        {
            // Find the matching right-sided parenthesis and exclude it
            // from consideration.
            int right = FindRightParenthesis(filter, start, end);

            // Fail if a AND, OR, or NOT filter goes past its right-sided parenthesis.
            CheckWhitespaceOnly(filter, right + 1, end);
            // Skip subsequent whitespace of the left-sided parenthesis
            // and ignore its contents after the right-sided parenthesis.
            int next = SkipSpaces(filter, start + 1, end);
            // From here on the range excludes the closing parenthesis, so children never see it.
            end = right;

            switch (filter[next])
            {
                case '&':   // ( & ( (filter1)...(filtern) ) )
                    _operator = LdapFilterOperator.And;
                    _subfilters = ParseSubfilterSequence(filter, next + 1, end, depth);
                    break;
                case '|':   // ( | ( (filter1)...(filtern) ) )
                    _operator = LdapFilterOperator.Or;
                    _subfilters = ParseSubfilterSequence(filter, next + 1, end, depth);
                    break;
                case '!':   // ( ! (filter) )
                    _operator = LdapFilterOperator.Not;
                    next = SkipSpaces(filter, next + 1, end);
                    _subfilters = new[] { new LdapFilter() };
                    _subfilters[0].InternalParse(filter, next, end, depth);
                    break;
                default:    // ( filter )
                    // An inner parenthesized filter such as "((a=1))" is parsed into this same
                    // node rather than a new child.
                    InternalParse(filter, next, end, depth);
                    break;
            }
        }

        void ParseSimpleFilter(string filter,
            int start, int end)
        {
            // Find an equality sign.
            int middle = filter.IndexOf('=', start, end - start);
            // Rejects text with no '=' (IndexOf gives -1) and text starting with '=', which would
            // leave an empty attribute name.
            if (middle <= start)
                throw new InvalidLdapFilterException();

            // Extract the value.
            _value = filter.Substring(middle + 1, end - middle - 1);

            // Check the relation preceding '=' unless it's a presence test.
            --middle;
            switch (filter[middle])
            {
                case '<':
                    _operator = LdapFilterOperator.LessOrEqual;
                    break;
                case '>':
                    _operator = LdapFilterOperator.GreaterOrEqual;
                    break;
                case '~':
                    _operator = LdapFilterOperator.ApproximateMatch;
                    break;
                case ':':
                    _operator = LdapFilterOperator.ExtensibleMatch;
                    break;
                default:
                    ++middle;   // Compensate for --middle above.
                    // Check whether it's a presence test or a substring test.
                    if (_value == "*")
                    {
                        // Presence test.
                        _operator = LdapFilterOperator.Present;
                    }
                    else if (_value.IndexOf('*') < 0)
                    {
                        // No asterisk character in the value; so, it must be an equality test.
                        _operator = LdapFilterOperator.EqualityMatch;
                    }
                    else
                    {
                        // An asterisk character is present; it is a substring test.
                        _operator = LdapFilterOperator.Substrings;
                        _substrings = new LdapSubstrings(_value);
                    }
                    break;
            }

            // Extract the attribute name.
            _name = filter.Substring(start, middle - start);
        }

        /// <summary>
        /// This works in two passes: the first counts and validates the children so the array has
        /// the exact size, the second parses them. Only spaces may separate children, each must
        /// start with '(', and an empty list such as "(&amp;)" is rejected.
        /// </summary>
        static LdapFilter[] ParseSubfilterSequence(string filter, int start, int end, int depth)
        {
            // Count and verify subfilters.
            int count = 0;
            int next = start;
            while (next < end)
            {
                // Expect parentheses or spaces
                next = SkipSpaces(filter, next, end);
                if (filter[next] != '(')
                    throw new InvalidLdapFilterException();

                ++count;

                // Find the matching right-sided parenthesis.
                next = FindRightParenthesis(filter, next, end);
                ++next;
            }

            if (count == 0)
                throw new InvalidLdapFilterException();

            LdapFilter[] temp = new LdapFilter[count];

            // Parse subfilters.
            int index = start;
            for (int i = 0; i < count; ++i)
            {
                index = SkipSpaces(filter, index, end);
                // sublen is the exclusive end of the child, one past its closing parenthesis, and
                // it becomes the start for the next child.
                int sublen = FindRightParenthesis(filter, index, end) + 1;
                temp[i] = new LdapFilter();
                temp[i].InternalParse(filter, index, sublen, depth);
                index = sublen;
            }

            return temp;
        }

        /// <summary>
        /// Finds a matching right-sided parenthesis.
        /// </summary>
        /// <param name="filter">
        /// String representation of a filter that contains a filter to parse.
        /// </param>
        /// <param name="start">
        /// Index of the first character to parse. Must point to an open parenthesis
        /// that starts another filter.
        /// </param>
        /// <param name="end">
        /// End of the substring containing a string representation of a filter.
        /// </param>
        /// <returns>
        /// Index of a right-side parenthesis that matches the open parenthesis.
        /// </returns>
        /// <exception cref="InvalidLdapFilterException">
        /// Invalid filter.
        /// </exception>
        static int FindRightParenthesis(string filter, int start, int end)
        {
            // Handle nested parentheses.
            int count = 1;

            ++start;

            char c;
            while (start < end)
            {
                c = filter[start];
                switch (c)
                {
                    case '(':
                        ++count;
                        break;
                    case ')':
                        --count;
                        if (count == 0)
                            return start;
                        break;
                    case '\\':
                        ++start;
                        break;
                }
                ++start;
            }

            throw new InvalidLdapFilterException();
        }

        /// <summary>
        /// Checks whether a substring contains only whitespace characters.
        /// </summary>
        /// <param name="filter">
        /// String representation of a filter that contains a substring to check.
        /// </param>
        /// <param name="start">
        /// Index of the first character of the substring to check.
        /// </param>
        /// <param name="end">
        /// End of the substring to check.
        /// </param>
        /// <exception cref="InvalidLdapFilterException">
        /// The substring contains a character other than whitespace.
        /// </exception>
        static void CheckWhitespaceOnly(string filter, int start, int end)
        {
            // Only the space character counts as whitespace, here and in SkipSpaces; tabs and
            // newlines are rejected.
            while (start < end)
            {
                if (filter[start] != ' ')
                    throw new InvalidLdapFilterException();
                ++start;
            }
        }

        /// <summary>
        /// Skips space characters.
        /// </summary>
        /// <param name="filter">
        /// String representation of a filter that contains a substring to check.
        /// </param>
        /// <param name="start">
        /// Index of the first character of the substring to check.
        /// </param>
        /// <param name="end">
        /// End of the substring to check.
        /// </param>
        /// <returns>
        /// j in [start; end) such that filter[j] is not a space.
        /// </returns>
        /// <exception cref="InvalidLdapFilterException">
        /// All filter[i] are spaces for i in [start; end).
        /// </exception>
        static int SkipSpaces(string filter, int start, int end)
        {
            while (start < end)
            {
                int next = start + 1;

                if (filter[start] != ' ')
                    return start;

                start = next;
            }

            throw new InvalidLdapFilterException();
        }

        /// <summary>
        /// Converts an LDAP date/time value into a <see cref="DateTime"/> structure.
        /// </summary>
        /// <param name="value">
        /// LDAP date/time value.
        /// </param>
        /// <param name="result">
        /// UTC <b>DateTime</b> structure representing the value being converted.
        /// </param>
        /// <returns>
        /// <b>true</b> if conversion succeeds, <b>false</b> otherwise.
        /// </returns>
        /// <exception cref="ArgumentException">
        /// The value argument is a <b>null</b> reference or an empty string ("").
        /// </exception>
        public static bool ConvertToDateTime(string value, out DateTime result)
        {
            // Do NOT pass null to the underlying TryParseExact method.
            // It throws no exception, and returns DateTime.MinValue as the result.
            // LDAP management might assume that the method throws if date parsing fails.
            if (string.IsNullOrEmpty(value))
                throw new ArgumentException(); // Do NOT call Utility.ThrowIfNullOrWhitespace().

            // The pattern takes fourteen date and time digits, a dot, zero to seven fraction
            // digits (F permits none), then an optional zone (K). Without a zone the value is read
            // as UTC, and with one it is converted to UTC.
            string[] patterns = { "yyyyMMddHHmmss.FFFFFFF%K" };
            return DateTime.TryParseExact(value, patterns, CultureInfo.InvariantCulture,
                DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out result);
        }

        /// <summary>
        /// Converts a string value that needs to be encoded in an LDAP filter string into the escaped form.
        /// </summary>
        /// <param name="value">
        /// String value that needs to be encoded in an LDAP filter string.
        /// </param>
        /// <returns>
        /// String that contains <paramref name="value"/> in the escaped form.
        /// </returns>
        public static string EscapeStringValue(string value)
        {
            // When nothing needs escaping, the same string instance is returned without
            // allocation. Non-ASCII characters are never escaped here.
            int nextIndex = value.IndexOfAny(escapedCharacters);
            if (nextIndex < 0)
                return value;

            StringBuilder sb = new StringBuilder();
            int startIndex = 0;
            do
            {
                sb.Append(value, startIndex, nextIndex - startIndex);
                // The character code is written as at least two hex digits; every escaped
                // character is below 0x80, so the result is always exactly two.
                sb.AppendFormat(@"\{0:x2}", (int)value[nextIndex]);
                startIndex = nextIndex + 1; // Skip the escaped character
                nextIndex = value.IndexOfAny(escapedCharacters, startIndex);
            }
            while (nextIndex >= 0);
            sb.Append(value, startIndex, value.Length - startIndex); // The remainder

            return sb.ToString();
        }

        /// <summary>
        /// Converts a string value from an LDAP filter string into the unescaped form.
        /// </summary>
        /// <param name="value">
        /// String value that contains encoded data from an LDAP filter string.
        /// </param>
        /// <returns>
        /// Unescaped form of <paramref name="value"/>.
        /// </returns>
        public static string UnescapeStringValue(string value)
        {
            // Text without a backslash is returned unchanged, skipping the UTF-8 round trip.
            int nextIndex = value.IndexOf('\\');
            if (nextIndex < 0)
                return value;

            // Get the value's byte representation, where escaped bytes are unescaped.
            byte[] data = UnescapeBinaryValue(value);
            // Escaped bytes are decoded together with the literal text, so "\c3\a9" turns into a
            // single character. Invalid UTF-8 sequences decode to replacement characters.
            return Encoding.UTF8.GetString(data);  // Assume UTF-8 encoding
        }

        /// <summary>
        /// Converts a binary value into the escaped form used in an LDAP filter string.
        /// </summary>
        /// <param name="value">
        /// Binary value to encode.
        /// </param>
        /// <returns>
        /// String where every byte of <paramref name="value"/> is written as a backslash followed by two hex digits.
        /// </returns>
        public static string EscapeBinaryValue(byte[] value)
        {
            return FromBinaryToString(value, true);
        }

        /// <summary>
        /// Converts a binary value into a string of lowercase hex digits.
        /// </summary>
        /// <param name="value">
        /// Binary value to convert.
        /// </param>
        /// <param name="bWithBackSlach">
        /// Whether to put a backslash before every byte.
        /// </param>
        /// <returns>
        /// Hex representation of <paramref name="value"/>.
        /// </returns>
        public static string FromBinaryToString(byte[] value, bool bWithBackSlach)
        {
            // Three characters per byte is the backslash form; without backslashes only two are
            // used. A null array throws.
            StringBuilder sb = new StringBuilder(value.Length * 3);
            foreach (byte c in value)
            {
                int high_val;
                if (bWithBackSlach)
                    sb.Append('\\');

                // Splits each byte into two nibbles written as lowercase hex, so 0xAB becomes
                // "ab", or "\ab" with backslashes.
                high_val = (int)(c >> 4);
                sb.Append((char)(high_val > 9 ? 'a' + high_val - 10 : '0' + high_val));

                high_val = (int)(c & (byte)0x0F);
                sb.Append((char)(high_val > 9 ? 'a' + high_val - 10 : '0' + high_val));
            }

            return sb.ToString();
        }

        /// <summary>
        /// Returns -1 for any non-hex character, which callers treat as "not an escape".
        /// </summary>
        static int HexDigitToInt(char ch)
        {
            if (ch >= '0' && ch <= '9')
                return ch - '0';
            if (ch >= 'a' && ch <= 'f')
                return ch - 'a' + 10;
            if (ch >= 'A' && ch <= 'F')
                return ch - 'A' + 10;
            return -1;
        }

        /// <summary>
        /// Finds the next backslash followed by two hex digits and returns its index together with
        /// the decoded byte. A backslash without two hex digits is left as literal text, and the
        /// search resumes after it. Returns -1 when no such escape remains.
        /// </summary>
        static int IndexOfEscapedByte(string s, int startIndex, out byte result)
        {
            while (startIndex < s.Length)
            {
                startIndex = s.IndexOf('\\', startIndex);
                if ((startIndex < 0) || ((startIndex + 2) >= s.Length))
                    break;


                int i = HexDigitToInt(s[startIndex + 1]);
                if (i >= 0)
                {
                    int j = HexDigitToInt(s[startIndex + 2]);
                    if (j >= 0)
                    {
                        result = (byte)((i << 4) + j);
                        return startIndex;
                    }
                }

                ++startIndex;
            }

            result = 0;
            return -1;
        }

        /// <summary>
        /// Converts a string value from an LDAP filter string into the unescaped byte representation.
        /// </summary>
        /// <param name="value">
        /// String value that contains encoded binary data from an LDAP filter string.
        /// </param>
        /// <returns>
        /// Unescaped byte representation of <paramref name="value"/>.
        /// </returns>
        public static byte[] UnescapeBinaryValue(string value)
        {
            Encoding encoding = Encoding.UTF8; // Assume UTF-8 encoding
            // Sized for the whole string as UTF-8. An escape takes three characters but produces
            // one byte, so the buffer cannot be exceeded. It is trimmed to the real length at the
            // end.
            byte[] data = new byte[encoding.GetMaxByteCount(value.Length)];
            int bytes = 0;
            int startIndex = 0;
            while (true)
            {
                byte b;
                int nextIndex = IndexOfEscapedByte(value, startIndex, out b);
                if (nextIndex < 0)
                {
                    // Literal text is encoded as UTF-8, while escaped bytes are copied as they
                    // are, so binary data survives.
                    bytes += encoding.GetBytes(value, startIndex, value.Length - startIndex, data, bytes);
                    break;
                }

                if (nextIndex > startIndex)
                    bytes += encoding.GetBytes(value, startIndex, nextIndex - startIndex, data, bytes);

                data[bytes] = b;
                ++bytes;
                // Skips the backslash and both hex digits.
                startIndex = nextIndex + 3;
            }

            Array.Resize(ref data, bytes);
            return data;
        }


        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            WriteToString(sb);
            return sb.ToString();
        }

        /// <summary>
        /// Writes names and values raw, exactly as parsed or given. Nothing is escaped here, so a
        /// created filter must already hold escaped values.
        /// </summary>
        void WriteToString(StringBuilder sb)
        {
            sb.Append('(');
            switch (_operator)
            {
                case LdapFilterOperator.And:
                    sb.Append('&');
                    foreach (LdapFilter f in _subfilters)
                        f.WriteToString(sb);
                    break;
                case LdapFilterOperator.ApproximateMatch:
                    sb.Append(_name);
                    sb.Append("~=");
                    sb.Append(_value);
                    break;
                case LdapFilterOperator.EqualityMatch:
                    sb.Append(_name);
                    sb.Append('=');
                    sb.Append(_value);
                    break;
                case LdapFilterOperator.ExtensibleMatch:
                    sb.Append(_name);
                    sb.Append(":=");
                    sb.Append(_value);
                    break;
                case LdapFilterOperator.GreaterOrEqual:
                    sb.Append(_name);
                    sb.Append(">=");
                    sb.Append(_value);
                    break;
                case LdapFilterOperator.LessOrEqual:
                    sb.Append(_name);
                    sb.Append("<=");
                    sb.Append(_value);
                    break;
                case LdapFilterOperator.Not:
                    sb.Append('!');
                    _subfilters[0].WriteToString(sb);
                    break;
                case LdapFilterOperator.Or:
                    sb.Append('|');
                    foreach (LdapFilter f in _subfilters)
                        f.WriteToString(sb);
                    break;
                case LdapFilterOperator.Present:
                    sb.Append(_name);
                    sb.Append("=*");
                    break;
                case LdapFilterOperator.Substrings:
                    sb.Append(_name);
                    sb.Append('=');
                    sb.Append(_value);
                    break;
            }

            sb.Append(')');
        }

        /// <summary>
        /// Every directory entry has objectClass, so this presence test matches every entry.
        /// </summary>
        public static readonly LdapFilter True = LdapFilter.CreatePresent("objectClass");

        /// <summary>
        /// The negation of True, which matches no entry.
        /// </summary>
        public static readonly LdapFilter False = LdapFilter.CreateNotFilter(LdapFilter.True);


    }
}
