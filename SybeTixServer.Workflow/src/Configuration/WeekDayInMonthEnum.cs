/*
 * Which week of a month to use; Last is -1, Undefined 0.
 */
namespace SybeTixServer.Common.Services.Configuration
{
    public enum ArsMonthWeekNumberEnum
    {
        Undefined = 0,
        First = 1,
        Second = 2,
        Third = 3,
        Fourth = 4,
        Last = -1
    }
}
