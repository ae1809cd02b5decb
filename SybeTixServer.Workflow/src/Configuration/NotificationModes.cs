/*
 * Notification modes as combinable bit flags; None (0) means no mode is set.
 */
using System;

namespace SybeTixServer.Common.Services.Configuration
{
    [Flags]
    public enum NotificationModes
    {
        None = 0,
        Immediate = 1,
        Delayed = 2,
        Scheduled = 4,
        InPeriodMiddle = 8
    }
}
