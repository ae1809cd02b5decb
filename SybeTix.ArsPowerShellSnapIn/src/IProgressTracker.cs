/*
 * Progress reporting: tracking starts with a threshold in seconds, then each activity reports
 * against a maximum count.
 */
namespace SybeTix.ArsPowerShellSnapIn
{
    public interface IProgressTracker
    {
        void StartProgressTracking(long thresholdSeconds);
        void BeginActivity(string activity, long maxCount);
        void SetCurrentStatus(string status);
        void ReportProgress(string operation);
        void EndActivity();
    }
}
