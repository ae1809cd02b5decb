/*
 * Holds one point in time, normalized to UTC when it is created. It accepts a DateTime, a
 * parseable string, or the word "today" in any letter case.
 */
using System;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters
{
  public class DateTimeParameter : IDateTimeParameter
  {
    private readonly DateTime dateTime;

    public DateTimeParameter(DateTime time)
    {
      dateTime = time.ToUniversalTime();
    }

    public DateTimeParameter(string time)
    {
      // "today" here resolves to the local midnight of the current day, converted to UTC.
      dateTime = ParseDate(time, DateTime.Today.ToUniversalTime());
    }

    public DateTimeParameter(string time, DateTime now)
    {
      dateTime = ParseDate(time, now);
    }

    public DateTime DateTime
    {
      get { return dateTime; }
    }

    public static DateTime ParseDate(string dateString, DateTime today)
    {
      if (String.Equals(dateString, "today", StringComparison.InvariantCultureIgnoreCase))
      {
        // The supplied value is returned as is, without UTC conversion; only parsed strings go
        // through ToUniversalTime.
        return today;
      }
      return DateTime.Parse(dateString).ToUniversalTime();
    }
  }
}
