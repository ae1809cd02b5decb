// LargeIntegerUtility.cs

namespace SybeTix.ArsPowerShellSnapIn
{
    using System;
    using System.DirectoryServices;
    using System.Globalization;
    using System.Management.Automation;

    using Interop.ActiveDs;

    /// <summary>
    /// Provides methods that perform conversions between <see cref="Int64"/> and COM type 
    /// <see cref="IADsLargeInteger"/> and between <see cref="IADsLargeInteger"/> and other types.
    /// </summary>
    /// <remarks>
    /// <para><see cref="IADsLargeInteger"/> and Int64 have the same size. When PowerShell user passes in
    /// Int64 values, such as value 0 (zero) for the <c>Clear-MELLEZOObject -TreatAsEmpty</c>, 
    /// PowerShell tries to convert them into single-precision floating-point values (<c>VT_UI4</c>) 
    /// before passing them down to native code and, consequently, to ADSI.
    /// As a result, the operations that expect to deal with Int64 values as if they are 
    /// <c>VT_CY|VT_I8|VT_UI8</c>, cannot get along well.
    /// To help cope with the problem, we use this function to purposefully convert user defined values 
    /// into <see cref="IADsLargeInteger"/> objects and handle them properly.</para>
    /// </remarks>
    public class LargeIntegerUtility
    {
        #region TimeSpan Conversion Routines

        /// <summary>
        /// The value is read as 100-ns ticks, so 600000000 gives 1 minute. Duration() drops the
        /// sign, which matters for directory intervals that are stored as negative numbers.
        /// </summary>
        public static TimeSpan GetTimeSpanFromInt64(
            long int64Value,
            bool returnDuration)
        {
            TimeSpan returnValue = new TimeSpan(int64Value);

            if (!returnDuration)
                return returnValue;
            
            return returnValue.Duration();
        }

        /// <summary>
        /// Accepts null (which gives zero), an IADsLargeInteger, a boxed long, a DateTime or a
        /// TimeSpan. Any other type gives zero rather than throwing.
        /// </summary>
        public static TimeSpan GetTimeSpanFromObject(
            object input,
            bool returnDuration)
        {
            if (null == input)
                return TimeSpan.Zero;

            PSObject psobj = input as PSObject;
            if (null != psobj)
                input = psobj.ImmediateBaseObject;

            IADsLargeInteger iadsInputLI = input as IADsLargeInteger;
            long returnValueLongInt = 0;
            bool longIntCast = false;

            DateTime returnValueDateTime;

            TimeSpan returnValueTimeSpan = TimeSpan.Zero;
            bool returnValueHasBeenSet = false;

            if (null != iadsInputLI)
            {
                returnValueLongInt =
                    GetInt64FromIADsLargeInteger(iadsInputLI);
                longIntCast = true;
            }
            else
            {
                try
                {
                    // An unboxing cast succeeds only for a boxed long; a boxed int throws and
                    // falls through to the later casts.
                    returnValueLongInt = (long)input;
                    longIntCast = true;
                }
                catch (InvalidCastException)
                { }
            }

            if (longIntCast)
            {
                returnValueTimeSpan =
                    new TimeSpan(returnValueLongInt);

                returnValueHasBeenSet = true;
            }

            if (!returnValueHasBeenSet)
            {
                try
                {
                    returnValueDateTime = (DateTime)input;
                    // A DateTime becomes its raw tick count since year 1, not a FILETIME interval.
                    returnValueTimeSpan = new TimeSpan(returnValueDateTime.Ticks);
                }
                catch (InvalidCastException)
                { }
            }

            if (!returnValueHasBeenSet)
            {
                try
                {
                    returnValueTimeSpan = (TimeSpan)input;
                }
                catch (InvalidCastException)
                { }
            }

            if (!returnDuration)
                return returnValueTimeSpan;
            else
                return returnValueTimeSpan.Duration();
        }

        #endregion /* TimeSpan Conversion Routines */

        #region DateTime Conversion Routines

        public static DateTime GetDateTimeFromInt64(long int64Value)
        {
            // long.MaxValue is treated as "never" and mapped to DateTime.MaxValue, because
            // FromFileTimeUtc rejects it.
            if (long.MaxValue == int64Value)
                return DateTime.MaxValue;

            try
            {
                return DateTime.FromFileTimeUtc(int64Value);
            }
            catch (ArgumentOutOfRangeException)
            {
                // Any other out-of-range value, including negative ones, maps to DateTime.MinValue
                // instead of throwing.
                return DateTime.MinValue;
            }
        }

        #endregion /* DateTime Conversion Routines */

        #region IADsLargeInteger Conversion Routines

        /// <summary>
        /// Creates an <see cref="IADsLargeInteger"/> object from an input object.
        /// </summary>
        /// <param name="input">
        /// <para>
        /// An input object to convert into the <see cref="IADsLargeInteger"/> object.
        /// </para>
        /// </param>
        /// <returns>
        /// <para>
        /// An <see cref="IADsLargeInteger"/> object created from the input object,
        /// or null if the input object cannot be converted into the <see cref="IADsLargeInteger"/> object.
        /// </para>
        /// </returns>
        /// <remarks>
        /// <para>
        /// The <i>input</i> parameter might be an <see cref="IADsLargeInteger"/> object, a <see cref="String"/>
        /// value to parse into an <see cref="IADsLargeInteger"/> object, an <see cref="Int64"/>,
        /// <see cref="TimeSpan"/> or <see cref="DateTime"/> value to convert into an <see cref="IADsLargeInteger"/> object.
        /// If a <see cref="String"/> input cannot be parsed, an <see cref="ArgumentException"/> exception is thrown.
        /// </para>
        /// </remarks>
        public static IADsLargeInteger GetIADsLargeIntegerFromObject(object input)
        {
            // Multiplier 0 means integer strings and ints are taken as raw values with no scaling.
            return GetIADsLargeIntegerFromObject(input, 0);
        }

        public static IADsLargeInteger GetIADsLargeIntegerFromObject(object input, long multiplier)
        {
            return GetIADsLargeIntegerFromObject(input, multiplier, false);
        }

        /// <summary>
        /// Creates an <see cref="IADsLargeInteger"/> object from an input object.
        /// </summary>
        /// <param name="input">
        /// <para>
        /// An input object to convert into the <see cref="IADsLargeInteger"/> object.
        /// </para>
        /// </param>
        /// <param name="multiplier">
        /// <para>
        /// A multiplier for the numeric input value.
        /// </para>
        /// </param>
        /// <param name="fixTimespanToBeNegative">
        /// <para>
        /// Tells whether to ensure that a timespan input value is negative.
        /// </para>
        /// </param>
        /// <returns>
        /// <para>
        /// An <see cref="IADsLargeInteger"/> object created from the input object,
        /// or null if the input object cannot be converted into the <see cref="IADsLargeInteger"/> object.
        /// </para>
        /// </returns>
        /// <remarks>
        /// <para>
        /// The <i>input</i> parameter might be an <see cref="IADsLargeInteger"/> object, a <see cref="String"/>
        /// value to parse into an <see cref="IADsLargeInteger"/> object, an <see cref="Int64"/>,
        /// <see cref="TimeSpan"/> or <see cref="DateTime"/> value to convert into an <see cref="IADsLargeInteger"/> object.
        /// If a <see cref="String"/> input cannot be parsed, an <see cref="ArgumentException"/> exception is thrown.
        /// </para>
        /// </remarks>
        public static IADsLargeInteger GetIADsLargeIntegerFromObject(
            object input,
            long multiplier,
            bool fixTimespanToBeNegative)
        {
            // Null and values that are already large integers are returned unchanged. Only
            // PSObject wrappers are unwrapped after this point.
            if (input is IADsLargeInteger || null == input)
            {
                return input as IADsLargeInteger;
            }

            PSObject psInput = input as PSObject;
            if (null != psInput)
            {
                input = psInput.ImmediateBaseObject;
            }

            if (input is IADsLargeInteger)
            {
                return (IADsLargeInteger)input;
            }

            var inputString = input as string;
            long longInt;
            DateTime dateTime;
            TimeSpan timeSpan;
            if (null != inputString)
            {
                int valueInt;
                // With a multiplier, a string that fits in an int is scaled. For example, "3" with
                // multiplier 864000000000 gives 3 days in ticks. The product is computed in long.
                if (Int32.TryParse(inputString, out valueInt) && 0 != multiplier)
                {
                    var multiplierSign = multiplier > 0;
                    // The product is negated only when its sign would otherwise be non-negative,
                    // so the scaled interval always comes out negative. Zero stays zero.
                    var negateValue = fixTimespanToBeNegative && multiplierSign == (valueInt > 0);

                    return GetIADsLargeIntegerFromInt64(negateValue
                        ? -multiplier * valueInt
                        :  multiplier * valueInt);
                }

                // Strings too large for an int, or any string when no multiplier is given, are
                // taken as raw tick or FILETIME values with no scaling.
                if (long.TryParse(inputString, out longInt))
                {
                    return GetIADsLargeIntegerFromInt64(longInt);
                }
                if (TimeSpan.TryParse(inputString, out timeSpan))
                {
                    if (fixTimespanToBeNegative && timeSpan.CompareTo(TimeSpan.Zero) > 0)
                    {
                        timeSpan = timeSpan.Negate();
                    }

                    return GetIADsLargeIntegerFromInt64(timeSpan.Ticks);
                }
                // Dates parse with the current culture and are stored as UTC FILETIME. A string
                // that matches nothing throws rather than returning null.
                if (DateTime.TryParse(inputString, out dateTime))
                {
                    return GetIADsLargeIntegerFromDateTime(dateTime);
                }
                throw new ArgumentException("String does not represent a valid Int64 or DateTime: " + inputString);
            }

            // Only a boxed int is scaled here. A long is used raw, and unlike string input, the
            // negative fix is not applied.
            if (typeof(int) == input.GetType())
            {
                return GetIADsLargeIntegerFromInt64(0 != multiplier ? multiplier * (int) input : (int) input);
            }

            try
            {
                longInt = (long)input;
                return GetIADsLargeIntegerFromInt64(longInt);
            }
            catch (InvalidCastException)
            { }

            try
            {
                timeSpan = (TimeSpan)input;
                if (fixTimespanToBeNegative && timeSpan.CompareTo(TimeSpan.Zero) > 0)
                {
                    timeSpan = timeSpan.Negate();
                }
                return GetIADsLargeIntegerFromInt64(timeSpan.Ticks);
            }
            catch (InvalidCastException)
            { }

            try
            {
                dateTime = (DateTime)input;
                return GetIADsLargeIntegerFromDateTime(dateTime);
            }
            catch (InvalidCastException)
            { }

            // Reached only for types that none of the casts accept.
            return null;
        }

        /// <summary>
        /// Creates an <see cref="IADsLargeInteger"/> object from a <see cref="DateTime"/> value.
        /// </summary>
        /// <param name="dateTimeValue">
        /// <para>
        /// A DateTime value to convert into an <see cref="IADsLargeInteger"/> object.
        /// </para>
        /// </param>
        /// <returns>
        /// <para>
        /// An <see cref="IADsLargeInteger"/> object created from the <see cref="DateTime"/> value.
        /// </para>
        /// </returns>
        public static IADsLargeInteger GetIADsLargeIntegerFromDateTime(DateTime dateTimeValue)
        {
            // ToFileTimeUtc throws for dates before 1601.
            long longIntValue = dateTimeValue.ToFileTimeUtc();
            return GetIADsLargeIntegerFromInt64(longIntValue);
        }

        /// <summary>
        /// Creates an <see cref="IADsLargeInteger"/> object from a <see cref="DateTime"/> value.
        /// </summary>
        /// <param name="dateTime">
        /// <para>
        /// A DateTime value to convert into an <see cref="IADsLargeInteger"/> object.
        /// </para>
        /// </param>
        /// <returns>
        /// <para>
        /// An <see cref="IADsLargeInteger"/> object created from the <see cref="DateTime"/> value,
        /// or an <see cref="IADsLargeInteger"/> object representing zero if the <see cref="DateTime"/>
        /// value has no value.
        /// </para>
        /// </returns>
        /// <remarks>
        /// Note, this overload of the GetIADsLargeIntegerFromDateTime() returns a value that represents
        /// zero when the input value has no underlying value.
        /// </remarks>
        public static IADsLargeInteger GetIADsLargeIntegerFromDateTime(DateTime? dateTime)
        {
            // A missing date is written as 0, which the reading methods turn back into null.
            IADsLargeInteger value = GetIADsLargeIntegerFromInt64(0);

            if (dateTime.HasValue)
                value = GetIADsLargeIntegerFromDateTime(dateTime.Value);

            return value;
        }

        public static DateTime? GetDateTimeFromIADsLargeInteger(IADsLargeInteger longInteger)
        {
            if (null == longInteger)
            {
                return null;
            }

            long returnValue = GetInt64FromIADsLargeInteger(longInteger);
            // Both 0 and long.MaxValue mean no date, so they come back as null.
            if (returnValue == 0 ||
                returnValue == long.MaxValue)
            {
                return null;
            }

            return DateTime.FromFileTimeUtc(returnValue);
        }

        /// <summary>
        /// Converts an <see cref="Int64"/> value into an <see cref="IADsLargeInteger"/> object.
        /// </summary>
        /// <param name="int64Value">
        /// <para>
        /// An Int64 value to convert.
        /// </para>
        /// </param>
        /// <returns>
        /// <para>
        /// An <see cref="IADsLargeInteger"/> object created from the Int64 value.
        /// </para>
        /// </returns>
        public static IADsLargeInteger GetIADsLargeIntegerFromInt64(long int64Value)
        {
            IADsLargeInteger largeIntInt64 = new LargeIntegerClass();
            // Splits into two signed 32-bit halves. For example, 0x100000005 gives HighPart 1 and
            // LowPart 5; LowPart can be negative once bit 31 is set.
            largeIntInt64.HighPart = (int)(int64Value >> 0x20);
            largeIntInt64.LowPart = (int)(int64Value & 0xffffffff);

            return largeIntInt64;
        }

        /// <summary>
        /// Converts an 64-bit integer value or an object that represents such a 
        /// value into a <see cref="DateTime"/> value.
        /// </summary>
        /// <param name="value">
        /// <para>
        /// The object to convert.
        /// </para>
        /// </param>
        /// <returns>
        /// <para>
        /// A DateTime value converted from the 64-bit integer, or null if the 
        /// 64-bit integer is zero or represents maximum Int64 value.
        /// </para>
        /// </returns>
        /// <remarks>
        /// <para>
        /// The type of the <i>value</i> parameter can be a 64-bit integer
        /// or an <see cref="IADsLargeInteger"/> object; any other value yields null.
        /// </para>
        /// </remarks>
        public static DateTime? GetDateTimeFromLargeInteger(object value)
        {
            // Values of any other type leave the result at 0 and so return null.
            long int64value = 0;
            if (value is Int64)
                int64value = (long)value;

            if (value is IADsLargeInteger)
                int64value = LargeIntegerUtility.GetInt64FromIADsLargeInteger(
                    (IADsLargeInteger)value);

            if (0 == int64value || long.MaxValue == int64value)
                return null;

            return DateTime.FromFileTimeUtc(int64value);
        }

        /// <summary>
        /// Converts a 64-bit integer value or an object that represents such a 
        /// value into a <see cref="TimeSpan"/> value.
        /// </summary>
        /// <param name="value">
        /// <para>
        /// The object to convert.
        /// </para>
        /// </param>
        /// <returns>
        /// <para>
        /// A TimeSpan value converted from the 64-bit integer, or null if the 
        /// 64-bit integer is zero or represents maximum Int64 value.
        /// </para>
        /// </returns>
        /// <remarks>
        /// <para>
        /// The type of the <i>value</i> parameter can be a 64-bit integer
        /// or an <see cref="IADsLargeInteger"/> object; any other value yields null.
        /// </para>
        /// </remarks>
        public static TimeSpan? GetTimespanFromLargeInteger(object value)
        {
            long int64value = 0;
            if (value is Int64)
                int64value = (long)value;

            if (null != value as IADsLargeInteger)
                int64value = LargeIntegerUtility.GetInt64FromIADsLargeInteger(
                    (IADsLargeInteger)value);

            if (0 == int64value || long.MaxValue == int64value)
                return null;

            return TimeSpan.FromTicks(int64value);
        }

        public static long GetInt64FromIADsLargeInteger(IADsLargeInteger largeIntValue)
        {
            CommonExceptionHelpers.CheckArgForNull("largeIntValue", largeIntValue);
            // LowPart goes through uint first so that its sign does not spread into the high word.
            // Without that, LowPart -1 with HighPart 0 would give -1 instead of 4294967295.
            return
                (((long)(uint)largeIntValue.LowPart) |
                (((long)largeIntValue.HighPart) << 0x20));
        }

        #endregion /* IADsLargeInteger Conversion Routines */

        #region Serialization

        public static string Serialize(IADsLargeInteger iADsLargeInteger)
        {
            return Serialize(GetInt64FromIADsLargeInteger(iADsLargeInteger));
        }

        public static string Serialize(long int64Value)
        {
            // The invariant culture keeps serialized text readable by Deserialize on any machine.
            return int64Value.ToString(CultureInfo.InvariantCulture);
        }

        public static IADsLargeInteger Deserialize(string value)
        {
            long result;
            // This uses the current culture, and unparsable text returns null rather than
            // throwing.
            if (long.TryParse(value, out result))
            {
                return GetIADsLargeIntegerFromInt64(result);
            }
            return null;
        }

        #endregion /* Serialization */
    }
}
