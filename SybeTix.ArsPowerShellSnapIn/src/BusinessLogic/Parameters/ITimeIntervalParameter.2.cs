using System;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters
{
    /// <summary>
    /// Represents input value with <see cref="DateTime"/> interval.
    /// </summary>
    public interface ITimeIntervalParameter
    {
        /// <summary>
        /// Start and end of the interval.
        /// </summary>
        DateTime Begin { get; }
        DateTime End { get; }
    }
}
