namespace SybeTixServer.Workflow.Configuration
{
    public enum ScheduleDayType
    {
        /// <summary>
        /// Undefined is the zero value, so an unset field selects neither day kind.
        /// </summary>
        Undefined,
        Number,
        WeekDay
    }
}
