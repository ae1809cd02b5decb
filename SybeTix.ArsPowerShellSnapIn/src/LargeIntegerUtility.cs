namespace SybeTix.ArsPowerShellSnapIn
{
  #region Imports

  using System;
  using System.Globalization;
  using System.Management.Automation;
  using ActiveDs = global::Interop.ActiveDs;

  #endregion

  /// <summary>
  /// Provides utility methods related to large integer and time values retrieved from the directory.
  /// </summary>
  public class LargeIntegerUtility
  {
    /// <summary>
    /// Returns a <b>TimeSpan</b> object corresponding to the specified <b>Int64</b> value.
    /// </summary>
    /// <param name="int64Value">Value to be converted to <b>TimeSpan</b>.</param>
    /// <param name="returnDuration">
    /// Indicates whether to return a TimeSpan value that represents the absolute value of the value of this TimeSpan.
    /// </param>
    /// <returns>TimeSpan object that corresponds to the specified <b>Int64</b> value.</returns>
    public static TimeSpan GetTimeSpanFromInt64(long int64Value, bool returnDuration)
    {
      // Ticks are 100 ns units. For example, -864000000000 is minus one day, and Duration turns it
      // into one day.
      TimeSpan ts = new TimeSpan(int64Value);

      if (returnDuration == false)
        return ts;

      // long.MinValue ("never" in the directory) has no positive counterpart, so its duration is
      // TimeSpan.MaxValue.
      return ts == TimeSpan.MinValue ? TimeSpan.MaxValue : ts.Duration();
    }

    /// <summary>
    /// Returns a <b>TimeSpan</b> object corresponding to the specified object value.
    /// </summary>
    /// <param name="input">Object to be converted to <b>TimeSpan</b>.</param>
    /// <param name="returnDuration">
    /// Indicates whether to return a TimeSpan value that represents the absolute value of the value of this TimeSpan.
    /// </param>
    /// <returns>TimeSpan object that corresponds to the specified <b>Object</b> value.</returns>
    public static TimeSpan GetTimeSpanFromObject(object input, bool returnDuration)
    {
      // A missing value counts as a zero interval.
      if (input == null)
        return TimeSpan.Zero;

      // Get base object if a given value is an object wrapper provided by PowerShell
      var psObj = input as PSObject;
      if (psObj != null)
        input = psObj.ImmediateBaseObject;

      var adsLargeInt = input as ActiveDs.IADsLargeInteger;
      long int64Value = 0;
      bool asLong = false;
      TimeSpan result = TimeSpan.Zero;
      bool conversionSucceeded = false;

      if (adsLargeInt != null)
      {
        // This value is kept, because the unbox of a COM object below throws and is caught.
        int64Value = GetInt64FromIADsLargeInteger(adsLargeInt);
        asLong = true;
      }

      try
      {
        // Unboxing needs an exact boxed Int64. A boxed Int32 throws here and falls through to the
        // later checks.
        int64Value = (long)input;
        asLong = true;
      }
      catch (InvalidCastException) {} // accept the value as is

      if (asLong)
      {
        result = new TimeSpan(int64Value);
        conversionSucceeded = true;
      }

      if (!conversionSucceeded)
      {
        // A DateTime becomes a span equal to its Ticks. conversionSucceeded stays false, but the
        // TimeSpan cast below fails for a DateTime, so this result is kept.
        try // handling a TimeSpan ctor, as we could pass DateTimes/Int64s for a TimeSpan
        {
          var castedDateTime = ((DateTime)input);
          result = new TimeSpan(castedDateTime.Ticks);
        }
        catch (InvalidCastException) {} // accept the value as is
      }

      // Any other type leaves the result at TimeSpan.Zero.
      if (!conversionSucceeded)
      {
        try // handling direct TimeSpan value
        {
          result = (TimeSpan)input;
        }
        catch (InvalidCastException) {} // accept the value as is
      }

      if (returnDuration == false)
        return result;

      return result.Duration();
    }

    /// <summary>
    /// Returns a <b>DateTime</b> object corresponding to the specified <b>Int64</b> value.
    /// </summary>
    /// <param name="int64Value">Value to be converted to <b>DateTime</b> object.</param>
    /// <returns>DateTime object that corresponds to the specified <b>Int64</b> value.</returns>
    public static DateTime GetDateTimeFromInt64(long int64Value)
    {
      // Int64.MaxValue is mapped before FromFileTimeUtc, which would throw for it because it lies
      // past the largest DateTime.
      if (long.MaxValue == int64Value)
        return DateTime.MaxValue;

      try
      {
        // Negative values and values past DateTime.MaxValue throw ArgumentOutOfRangeException.
        return DateTime.FromFileTimeUtc(int64Value);
      }
      catch (ArgumentOutOfRangeException)
      {
        return DateTime.MinValue; //COMPAT: in PSSNAPIN we returned minvalue here.
      }
    }

    /// <summary>
    /// Returns an object of type <b>ADSLargeInteger</b> corresponding to the specified object value.
    /// </summary>
    /// <param name="input">Object value to be converted to ADSLargeInteger.</param>
    /// <returns>ADSLargeInteger object that corresponds to the specified <i>input</i> value.</returns>
    public static ActiveDs.IADsLargeInteger GetIADsLargeIntegerFromObject(object input)
    {
      // A multiplier of 0 means integer input is never scaled.
      return GetIADsLargeIntegerFromObject(input, 0);
    }

    /// <summary>
    /// Returns an object of type <b>ADSLargeInteger</b> corresponding to the specified object value and
    /// a multiplier to use when a given conversion result implies a time interval.
    /// </summary>
    /// <param name="input">Object value to convert to <b>ADSLargeInteger</b>.</param>
    /// <param name="multiplier">
    /// A number to multiply by if a given conversion result is a time interval.
    /// </param>
    /// <returns>
    /// <b>ADSLargeInteger</b> value equivalent to the specified value, multiplied by <i>multiplier</i>
    /// if a given value is converted to a time interval.
    /// </returns>
    public static ActiveDs.IADsLargeInteger GetIADsLargeIntegerFromObject(object input, long multiplier)
    {
      return GetIADsLargeIntegerFromObject(input, multiplier, false);
    }

    /// <summary>
    /// Returns an object of type <b>ADSLargeInteger</b> corresponding to the specified object value and
    /// a multiplier to use when a given conversion result implies a time interval.
    /// </summary>
    /// <param name="input">Object value to convert to <b>ADSLargeInteger</b>.</param>
    /// <param name="multiplier">
    /// A number to multiply by if a given conversion result is a time interval.
    /// </param>
    /// <param name="fixTimespanToBeNegative">
    /// Directs that if input is a <see cref="TimeSpan"/> and is positive, convert to negative. 
    /// </param>
    /// <returns>
    /// <b>ADSLargeInteger</b> value equivalent to the specified value, multiplied by <i>multiplier</i>
    /// if a given value is converted to a time interval.
    /// </returns>
    public static ActiveDs.IADsLargeInteger GetIADsLargeIntegerFromObject(object input, long multiplier
      , bool fixTimespanToBeNegative)
    {
      // Null and existing large integers are returned before the PSObject unwrap, unchanged and
      // without conversion.
      if (input is ActiveDs.IADsLargeInteger || input == null)
        return input as ActiveDs.IADsLargeInteger; // same as (ActiveDs.IADsLargeInteger)input, but w/o exception

      // Get base object if a given value is an object wrapper provided by PowerShell
      var psObj = input as PSObject;
      if (psObj != null)
        input = psObj.ImmediateBaseObject;

      if (input is ActiveDs.IADsLargeInteger)
        return (ActiveDs.IADsLargeInteger)input;

      var str = input as string;
      if (str != null)
      {
        int int32Value;
        long int64Value = 0;
        TimeSpan timeSpan;
        DateTime dateTime;

        // Int32 strings are tried first so that small numbers are scaled. With
        // fixTimespanToBeNegative and matching signs, the product is negated. For example, "30"
        // with multiplier 864000000000 gives -25920000000000.
        if (Int32.TryParse(str, out int32Value) && 0 != multiplier)
        {
          long result = (fixTimespanToBeNegative && (multiplier > 0) == (int32Value > 0))
            ? -multiplier * int32Value : multiplier * int32Value;
          return GetIADsLargeIntegerFromInt64(result);
        }

        // Numbers outside the Int32 range, or any number when the multiplier is 0, are stored as
        // given without scaling.
        if (Int64.TryParse(str, out int64Value))
          return GetIADsLargeIntegerFromInt64(int64Value);

        // A plain integer string never reaches this point, so only span formats are parsed. For
        // example, "7.00:00:00" becomes 6048000000000 ticks, or its negation when
        // fixTimespanToBeNegative is set.
        if (TimeSpan.TryParse(str, out timeSpan))
        {
          if (fixTimespanToBeNegative && (timeSpan.CompareTo(TimeSpan.Zero) > 0))
            timeSpan = timeSpan.Negate();
          return GetIADsLargeIntegerFromInt64(timeSpan.Ticks);
        }

        // Date strings are parsed with the current culture and stored as a UTC file time.
        if (DateTime.TryParse(str, out dateTime))
          return GetIADsLargeIntegerFromDateTime(dateTime);

        // input string is not one of the above, throw exception
        throw new ArgumentException("String does not represent a valid Int64 or DateTime: " + str);
      }

      // The exact-type check means only a boxed Int32 is scaled, and only by a multiplier other
      // than 0. The sign is used as given.
      if (typeof(Int32) == input.GetType()) // for Int32 input multiplier is applied without looking at passed type
        return GetIADsLargeIntegerFromInt64((0 != multiplier) ? multiplier * (int)input : (int)input); 

      try
      {
        long int64Value = (long)input;
        return GetIADsLargeIntegerFromInt64(int64Value);
      }
      catch (InvalidCastException) {} // continue with other type checks

      try
      {
        TimeSpan timeSpan = (TimeSpan)input;
        if (fixTimespanToBeNegative && (timeSpan.CompareTo(TimeSpan.Zero) > 0))
          timeSpan = timeSpan.Negate();
        return GetIADsLargeIntegerFromInt64(timeSpan.Ticks);
      }
      catch (InvalidCastException) {} // continue with other type checks

      try
      {
        DateTime dateTime = (DateTime)input;
        return GetIADsLargeIntegerFromDateTime(dateTime);
      }
      catch (InvalidCastException) {} // continue with other type checks

      // Unrecognised types return null instead of throwing.
      return null;
    }

    /// <summary>
    /// Returns an object of type <b>ADSLargeInteger</b> corresponding to the specified <b>DateTime</b> object.
    /// </summary>
    /// <param name="dateTimeValue">
    /// <b>DateTime</b> object to be converted to <b>ADSLargeInteger</b>.
    /// </param>
    /// <returns>ADSLargeInteger object that corresponds to the specified <b>DateTime</b> object.</returns>
    public static ActiveDs.IADsLargeInteger GetIADsLargeIntegerFromDateTime(DateTime dateTimeValue)
    {
      // ToFileTimeUtc throws ArgumentOutOfRangeException for dates earlier than the file-time
      // epoch.
      long int64Value = dateTimeValue.ToFileTimeUtc();

      return GetIADsLargeIntegerFromInt64(int64Value);
    }

    /// <summary>
    /// Returns an object of type <b>ADSLargeInteger</b> corresponding to the specified <b>DateTime</b> value.
    /// </summary>
    /// <param name="dateTime">
    /// A <b>DateTime</b> value that may or may not have a value defined, to be converted to <b>ADSLargeInteger</b>.
    /// </param>
    /// <returns>
    /// ADSLargeInteger object that corresponds to the <i>dateTime</i> value if the value is defined; 
    /// otherwise, an ADSLargeInteger value whose HighPart and LowPart are both zeroes.
    /// </returns>
    public static ActiveDs.IADsLargeInteger GetIADsLargeIntegerFromDateTime(DateTime? dateTime)
    {
      // A null date is stored as zero.
      var int64Value = GetIADsLargeIntegerFromInt64(0);

      if (dateTime.HasValue)
        int64Value = GetIADsLargeIntegerFromDateTime(dateTime.Value);

      return int64Value;
    }

    /// <summary>
    /// Returns a <b>DateTime</b> object that represents the date and time in an ADSLargeInteger object.
    /// </summary>
    /// <param name="longInteger">ADSLargeInteger object that contains a DateTime value to be converted.</param>
    /// <returns>
    /// DateTime object that represents the date and time in an ADSLargeInteger object, if a DateTime value
    /// can be obtained from the ADSLargeInteger value; otherwise, a nullable value without a value assigned.
    /// </returns>
    public static DateTime? GetDateTimeFromIADsLargeInteger(ActiveDs.IADsLargeInteger longInteger)
    {
      if (longInteger == null)
        return null;

      long int64Value = GetInt64FromIADsLargeInteger(longInteger);
      // Both zero and Int64.MaxValue mean no date is set, so they give null instead of a DateTime.
      if (int64Value == 0L || int64Value == Int64.MaxValue)
        return null;

      return DateTime.FromFileTimeUtc(int64Value);
    }

    /// <summary>
    /// Returns an object of type <b>ADSLargeInteger</b> corresponding to the specified <b>Int64</b> value.
    /// </summary>
    /// <param name="int64Value">Value to be converted to <b>ADSLargeInteger</b>.</param>
    /// <returns>ADSLargeInteger object that corresponds to the specified <b>Int64</b> value.</returns>
    public static ActiveDs.IADsLargeInteger GetIADsLargeIntegerFromInt64(long int64Value)
    {
      ActiveDs.IADsLargeInteger adsLargeInt = new ActiveDs.LargeIntegerClass();

      // An arithmetic shift keeps the sign in HighPart. For example, -1 gives HighPart -1 and
      // LowPart -1.
      adsLargeInt.HighPart = (int)(int64Value >> 32);
      adsLargeInt.LowPart = (int)(int64Value & 0xFFFFFFFF);

      return adsLargeInt;
    }

    /// <summary>
    /// Returns a <b>Nullable</b> <b>DateTime</b> object that represents the date and time in an
    /// <b>ADSLargeInteger</b> object.
    /// </summary>
    /// <param name="value">Object to be converted to <b>DateTime</b>.</param>
    /// <returns>
    /// If the <i>value</i> parameter represents an <b>ADSLargeInteger</b> value that, in turn, represents
    /// a valid <b>DateTime</b> value, then that date/time value is returned using a <b>Nullable</b>
    /// object. Otherwise, the returned value has no value assigned to it; in particular, if the
    /// <i>value</i> parameter represents an <b>ADSLargeInteger</b> value equal to zero, then
    /// the returned <b>Nullable</b> object has no value assigned.
    /// </returns>
    public static DateTime? GetDateTimeFromLargeInteger(object value)
    {
      long int64Value = 0;

      // Any type other than Int64 or a large integer stays 0 and so yields null.
      if (value is long)
        int64Value = (long)value;

      if (value is ActiveDs.IADsLargeInteger)
        int64Value = GetInt64FromIADsLargeInteger( // see how casts are used around 'value'
          (ActiveDs.IADsLargeInteger)value);

      if (int64Value == 0L || int64Value == Int64.MaxValue)
        return null;

      return new Nullable<DateTime>(DateTime.FromFileTimeUtc(int64Value));
    }

    /// <summary>
    /// Returns a <b>Nullable</b> <b>TimeSpan</b> object that represents the timespan in an
    /// <b>ADSLargeInteger</b> object.
    /// </summary>
    /// <param name="value">Object to be converted to <b>TimeSpan</b>.</param>
    /// <returns>
    /// If the <i>value</i> parameter represents an <b>ADSLargeInteger</b> value that, in turn, represents
    /// a valid <b>TimeSpan</b> value, then that time interval value is returned using a <b>Nullable</b>
    /// object. Otherwise, the returned value has no value assigned to it; in particular, if the
    /// <i>value</i> parameter represents an <b>ADSLargeInteger</b> value equal to zero, then
    /// the returned <b>Nullable</b> object has no value assigned.
    /// </returns>
    public static TimeSpan? GetTimespanFromLargeInteger(object value)
    {
      long int64Value = 0;

      if (value is long)
        int64Value = (long)value;

      // Any type other than Int64 or a large integer stays 0 and so yields null.
      if (value is ActiveDs.IADsLargeInteger)
        int64Value = GetInt64FromIADsLargeInteger( // see how casts are used around 'value'
          (ActiveDs.IADsLargeInteger)value);

      if (int64Value == 0L || int64Value == Int64.MaxValue)
        return null;

      // Negative intervals are returned as negative; no Duration is applied here.
      return new Nullable<TimeSpan>(TimeSpan.FromTicks(int64Value));
    }

    /// <summary>
    /// Returns an Int64 value representing the value of the specified <b>ADSLargeInteger</b> object.
    /// </summary>
    /// <param name="largeIntValue">Object of type <b>ADSLargeInteger</b>, to be converted to Int64.</param>
    /// <returns>Int64 value corresponding to the specified <b>ADSLargeInteger</b> object.</returns>
    public static long GetInt64FromIADsLargeInteger(ActiveDs.IADsLargeInteger largeIntValue)
    {
      CommonExceptionHelpers.CheckArgForNull("largeIntValue", largeIntValue);

      // LowPart goes through uint so its sign bit is not extended over HighPart. For example,
      // HighPart 0 and LowPart -1 give 4294967295, not -1.
      return ((long)((uint)largeIntValue.LowPart) | ((long)largeIntValue.HighPart << 32));
    }

    // Serializes IADsLargeInteger for use by PowerShell.
    public static string Serialize(ActiveDs.IADsLargeInteger iADsLargeInteger)
    {
      return Serialize(GetInt64FromIADsLargeInteger(iADsLargeInteger));
    }

    // Serializes Int64 for use by PowerShell.
    public static string Serialize(Int64 int64Value)
    {
      // pass the value as a string using InvariantCulture 
      return int64Value.ToString(CultureInfo.InvariantCulture);
    }

    // Deserializes IADsLargeInteger from a given string.
    public static ActiveDs.IADsLargeInteger Deserialize(string value)
    {
      Int64 int64Value;
      // A string that does not parse gives null instead of throwing.
      if (Int64.TryParse(value, out int64Value))
        return GetIADsLargeIntegerFromInt64(int64Value);
      return null;
    }
  }
}
