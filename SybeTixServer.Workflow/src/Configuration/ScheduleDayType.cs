/*
 * How a schedule picks a month day: by number or by weekday.
 */
namespace SybeTixServer.Common.Services.Configuration
{
    public enum ArsMonthDayType
    {
        Undefined,
        Number,
        WeekDay
    }
}
