/*
 * Builds a date interval from a parameter collection, given the IDs of the from, to, on and
 * recently parameters.
 */
using System.Linq;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory
{
    public interface IDateIntervalBuilder
    {
        IDateInterval CreateDateInterval(IParameterCollection parameters, ParameterId from, ParameterId to, ParameterId on, ParameterId recently);
    }
}
