/*
 * Notification schedule frequency, daily or hourly; Daily is the default value of 0.
 */
namespace SybeTixServer.Common.Services.Configuration
{
    public enum NotificationScheduleKind
    {
        Daily,
        Hourly
    }
}
