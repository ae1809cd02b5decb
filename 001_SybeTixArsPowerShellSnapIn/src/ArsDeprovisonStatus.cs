/// <summary>
/// Zero means no deprovisioning has happened.
/// </summary>
public enum ArsDeprovisonStatus
{
    NotDeprovisioned = 0,
    DeprovisionSucceeded = 1,
    DeprovisionFailed = 2
}
