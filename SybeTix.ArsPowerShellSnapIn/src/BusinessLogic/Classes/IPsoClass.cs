/*
 * Exposes a password settings object as read-only values: targets, lockout and password-age
 * limits, length, history, complexity and precedence.
 */
using System.Collections.Generic;
using System;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Classes
{
    public interface IPsoClass: ICommonProperties
    {
        IEnumerable<string> AppliesTo { get; }

        /// <summary>
        /// The time limits are nullable, so callers must handle a missing value.
        /// </summary>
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
