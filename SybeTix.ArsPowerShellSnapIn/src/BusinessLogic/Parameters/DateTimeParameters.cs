using System;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters
{
    /// <summary>
    ///     Defines the parameter for a time and date.
    /// </summary>
    public class DateTimeParameter : IDateTimeParameter
    {
        /// <summary>
        ///     Initializes the parameter with a specified date.
        /// </summary>
        /// <param name="time">The date to use.</param>
        public DateTimeParameter(DateTime time)
        {
            // Stored in UTC. ToUniversalTime treats a value of Unspecified kind as local.
            dateTime = time.ToUniversalTime();
        }

        /// <summary>
        ///     Initializes the parameter with a specified date.
        /// </summary>
        /// <param name="time">A string containing the date to use.</param>
        public DateTimeParameter(String time)
        {
            // The reference for "today" is local midnight expressed in UTC, so "today" means the
            // start of the current local day.
            dateTime = ParseDate(time, DateTime.Today.ToUniversalTime());
        }

        /// <summary>
        ///     Initializes the parameter with a specified date.
        /// </summary>
        /// <param name="time">A string containing the date to use.</param>
        /// <param name="now">Today's date used as a reference for interpreting the time.</param>
        public DateTimeParameter(String time, DateTime now)
        {
            // now is used unchanged for "today", so the caller decides its kind and its time of
            // day.
            dateTime = ParseDate(time, now);
        }

        /// <summary>
        ///     The time and date.
        /// </summary>
        public DateTime DateTime
        {
            get { return dateTime; }
        }

        /// <summary>
        ///     Converts a string representation of a date to a DateTime object.
        /// </summary>
        /// <param name="dateString">
        ///     A string that contains the text representation of the date.
        ///     See the DateTime.Parse(String) method for additional information.
        /// </param>
        /// <param name="today">Today's date</param>
        /// <returns>A date and time object equivalent to the date and time contained in s.</returns>
        public static DateTime ParseDate(String dateString, DateTime today)
        {
            // The keyword "today" is matched ignoring case and returns the reference as passed,
            // without conversion. Any other text goes through DateTime.Parse with the current
            // culture, which throws on null or unparseable input.
            if (String.Equals(dateString, @"today", StringComparison.InvariantCultureIgnoreCase))
                return today;

            return DateTime.Parse(dateString).ToUniversalTime();
        }

        private readonly DateTime dateTime;
    }


    /// <summary>
    ///     Defines the parameter for a 24-hour period of a date.
    /// </summary>
    public class DayParameter : ITimeIntervalParameter
    {
        /// <summary>
        ///     Initializes the parameter with a specified date.
        /// </summary>
        /// <param name="day">The date to use.</param>
        public DayParameter(DateTime day)
        {
            // Begin is midnight of the day in the value's own time, and End is one tick before the
            // next midnight; both are then converted to UTC. For 14:30 on a day, Begin is 00:00:00
            // and End is 23:59:59.9999999 of that day before conversion.
            startOfDay = (day - day.TimeOfDay).ToUniversalTime();
            endOfDay = ((day - day.TimeOfDay).AddDays(1)).AddTicks(-1).ToUniversalTime();
        }

        /// <summary>
        ///     Initializes the parameter with a specified date.
        /// </summary>
        /// <param name="dayString">A string containing the name of a day or the date of a day to use.</param>
        public DayParameter(String dayString)
        {
            // Unlike DateTimeParameter, the reference here is local midnight without conversion to
            // UTC.
            DateTime day = ParseDate(dayString, DateTime.Today);
            startOfDay = (day - day.TimeOfDay).ToUniversalTime();
            endOfDay = (day - day.TimeOfDay).AddDays(1).AddTicks(-1).ToUniversalTime();
        }

        /// <summary>
        ///     Initializes the parameter with a specified date.
        /// </summary>
        /// <param name="dayString">A string containing the name of a day or the date of a day to use.</param>
        /// <param name="today">Today's date used as a reference for interpreting the time</param>
        public DayParameter(String dayString, DateTime today)
        {
            DateTime day = ParseDate(dayString, today);
            startOfDay = (day - day.TimeOfDay).ToUniversalTime();
            endOfDay = (day - day.TimeOfDay).AddDays(1).AddTicks(-1).ToUniversalTime();
        }

        DateTime ITimeIntervalParameter.Begin
        {
            get { return startOfDay; }
        }

        DateTime ITimeIntervalParameter.End
        {
            get { return endOfDay; }
        }

        /// <summary>
        ///     Converts a string representation of a date to a DateTime object.
        /// </summary>
        /// <param name="dateString">
        ///     A string containing the date or day string to convert.
        ///     See the DateTime.Parse(String) method for additional information.
        /// </param>
        /// <param name="today">
        ///     Today's date.
        /// </param>
        /// <returns>
        ///     The DateTime object corresponding to the parsed date string.
        /// </returns>
        public static DateTime ParseDate(String dateString, DateTime today)
        {
            // Same keyword rule as DateTimeParameter.ParseDate, but the parsed value is returned
            // without conversion to UTC. The day boundaries are therefore taken in its original
            // time.
            if (String.Equals(dateString, @"today", StringComparison.InvariantCultureIgnoreCase))
                return today;

            return DateTime.Parse(dateString);
        }

        private readonly DateTime endOfDay;
        private readonly DateTime startOfDay;
    }
}
