using System;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters
{
    /// <summary>
    /// Provides realtime information.
    /// </summary>
    public class TimeService : ITimeService
    {
        /// <summary>
        /// Gets the current date and time on this computer.
        /// </summary>
        public DateTime GetCurrent()
        {
            // Returns local time, unlike RelativeDateTimeParameter, which uses UTC.
            return DateTime.Now;
        }
    }
}
