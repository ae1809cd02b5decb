/*
 * Turns a date or the word "today" into a one-day interval whose bounds are stored in UTC.
 */
using System;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters
{
  public class DayParameter : ITimeIntervalParameter
  {
    private readonly DateTime startOfDay;
    private readonly DateTime endOfDay;

    public DayParameter(DateTime day)
    {
      // Subtracting TimeOfDay gives midnight of the same day, for example 14:30 becomes 00:00. The
      // end is one tick before the next midnight, 23:59:59.9999999. Truncation happens before
      // ToUniversalTime, so the day boundaries follow the input's own clock.
      startOfDay = (day - day.TimeOfDay).ToUniversalTime();
      endOfDay = (day - day.TimeOfDay).AddDays(1).AddTicks(-1).ToUniversalTime();
    }

    public DayParameter(string dayString)
    {
      DateTime day = ParseDate(dayString, DateTime.Today);
      startOfDay = (day - day.TimeOfDay).ToUniversalTime();
      endOfDay = (day - day.TimeOfDay).AddDays(1).AddTicks(-1).ToUniversalTime();
    }

    public DayParameter(string dayString, DateTime today)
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

    public static DateTime ParseDate(string dateString, DateTime today)
    {
      if (String.Equals(dateString, "today", StringComparison.InvariantCultureIgnoreCase))
      {
        return today;
      }
      // Unlike DateTimeParameter, this does not convert to UTC, because the constructors must
      // first cut the value to midnight in its own time.
      return DateTime.Parse(dateString);
    }
  }
}
