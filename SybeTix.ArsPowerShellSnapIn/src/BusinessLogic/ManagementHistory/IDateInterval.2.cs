/*
 * Date range whose begin or end may be absent.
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
