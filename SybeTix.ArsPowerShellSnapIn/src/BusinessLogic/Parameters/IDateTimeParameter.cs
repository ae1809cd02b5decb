/*
 * Exposes a parameter's value as a single DateTime.
 */
using System;
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters
{
    public interface IDateTimeParameter
    {
        DateTime DateTime { get; }
    }
}
