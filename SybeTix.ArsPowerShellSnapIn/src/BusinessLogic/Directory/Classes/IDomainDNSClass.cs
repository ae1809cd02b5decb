/*
 * Exposes domain password and lockout policy, where ages and durations are TimeSpan? so they can
 * be absent, while the threshold and the lengths are plain ints. It also reports
 * IsRestoreAvailable and the DeletedObjectsContainerDN.
 */
using System;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes
{
    public interface IDomainDNSClass : ISecurityPrincipalClass, ICommonProperties
    {
        string DnsName { get; }
        TimeSpan? MinimumPasswordAge { get; }
        TimeSpan? MaximumPasswordAge { get; }
        TimeSpan? LockoutDuration { get; }
        int LockoutTreshold { get; }
        TimeSpan? ResetLockoutCounterAfter { get; }
        int PasswordHistoryLength { get; }
        int MinimumPasswordLength { get; }

        bool IsRestoreAvailable { get; }

        string DeletedObjectsContainerDN { get; }
    }
}
