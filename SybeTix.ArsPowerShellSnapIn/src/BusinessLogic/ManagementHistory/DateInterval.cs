/*
 * Date range in which either bound may be null. DateIntervalBuilder uses a null bound when only a
 * from date or only a to date is given.
 */
using System;


namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory
{
    public class DateInterval : IDateInterval
    {
        public DateInterval(DateTime? begin, DateTime? end)
        {
            this.Begin = begin;
            this.End = end;
        }

        public DateTime? Begin { get; private set; }
        public DateTime? End { get; private set; }
    }
}
