/*
 * Months as combinable bit flags, one bit each; for example January | March is 5, and All (4095)
 * sets all twelve bits.
 */
using System;

namespace SybeTixServer.Common.Services.Configuration
{
    [Flags]
    public enum ArsMonthEnum
    {
        Undefined = 0,
        January = 1,
        February = 2,
        March = 4,
        April = 8,
        May = 16,
        June = 32,
        July = 64,
        August = 128,
        September = 256,
        October = 512,
        November = 1024,
        December = 2048,
        All = 4095
    }
}
