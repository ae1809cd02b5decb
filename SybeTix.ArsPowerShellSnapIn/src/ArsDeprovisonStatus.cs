/// <summary>
/// Zero means no deprovisioning has happened.
/// </summary>
public enum ArsDeprovisonStatus
{
    NotDeprovisioned = 0,
    DeprovisionSucceeded = 1,
    DeprovisionFailed = 2,
    // LegacyUserObject reads edsvaDeprovisionStatus into these two: 1 is scheduled, any other
    // value completed.
    DeprovisionScheduled = 3,
    DeprovisionCompleted = 4
}
