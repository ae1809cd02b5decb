/*
 * Units for a time interval; Minutes is the default value of 0.
 */
namespace SybeTixServer.Workflow.Configuration
{
    public enum TimeIntervalUnits
    {
        Minutes,
        Hours,
        Days
    }
}
