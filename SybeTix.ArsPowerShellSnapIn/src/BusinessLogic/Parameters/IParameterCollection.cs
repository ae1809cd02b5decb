/*
 * A collection enumerated as ParameterId keys; Get returns one key's value, and Merge combines it
 * with another collection and returns the result.
 */
using System.Collections.Generic;
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters
{
    public interface IParameterCollection : IEnumerable<ParameterId>
    {
        ParameterValue Get(ParameterId parameterId);
        IParameterCollection Merge(IParameterCollection parameters);
    }
}
