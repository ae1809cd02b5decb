/*
 * A time range whose Begin and End are non-nullable, unlike IDateInterval.
 */
using System;
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters
{
    public interface ITimeIntervalParameter
    {
        DateTime Begin { get; }
        DateTime End { get; }
    }
}
