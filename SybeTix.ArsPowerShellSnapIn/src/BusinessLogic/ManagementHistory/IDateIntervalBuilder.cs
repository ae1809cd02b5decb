/*
 * Declares building a date range from a parameter collection, given the four ParameterId keys that
 * hold the from, to, on and recently values.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory
{
    public interface IDateIntervalBuilder
    {
        IDateInterval CreateDateInterval(IParameterCollection parameters, ParameterId from, ParameterId to, ParameterId on, ParameterId recently);
    }
}
