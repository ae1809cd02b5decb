/*
 * Exposes a password settings object as read-only values: what it AppliesTo, its Precedence, and
 * its password and lockout rules, with durations as TimeSpan? that may be null and counts as plain
 * ints.
 */
using System;
using System.Collections.Generic;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes
{
    public interface IPsoClass : ICommonProperties
    {
        IEnumerable<string> AppliesTo { get; }
        TimeSpan? LockoutDuration { get; }
        int LockoutTreshold { get; }
        TimeSpan? MaximumPasswordAge { get; }
        TimeSpan? MinimumPasswordAge { get; }
        int MinimumPasswordLength { get; }
        bool PasswordComplexityEnabled { get; }
        int PasswordHistoryLength { get; }
        int Precedence { get; }
        TimeSpan? LockoutObservationWindow { get; }
        bool ReversibleEncriptionEnabled { get; }
    }
}
