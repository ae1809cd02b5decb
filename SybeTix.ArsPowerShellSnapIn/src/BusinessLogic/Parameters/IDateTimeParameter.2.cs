using System;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters
{
    /// <summary>
    /// Represents input value of <see cref="DateTime"/> type.
    /// </summary>
    public interface IDateTimeParameter
    {
        /// <summary>
        /// The parsed date and time value of the parameter.
        /// </summary>
        DateTime DateTime { get; }
    }
}
