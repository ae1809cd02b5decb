/*
 * A date range whose Begin and End bounds are both nullable.
 */
using System;
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory
{
    public interface IDateInterval
    {
        DateTime? Begin { get; }
        DateTime? End { get; }
    }
}
