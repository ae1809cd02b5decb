namespace SybeTixServer
{
    /// <summary>
    /// Lists possible values of the pending-reason attribute.
    /// </summary>
    public static class PendingReason
    {
        /// <summary></summary>
        public static string Approval = "Approval";
        /// <summary></summary>
        public static string Schedule = "Schedule";
    }
}
