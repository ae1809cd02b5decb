/*
 * Command arguments keyed by ParameterId. The collection enumerates its IDs and supports lookup,
 * merging and per-parameter transforms.
 */
using System;
using System.Collections.Generic;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters
{
    /// <summary>
    /// Provides functionality for work with command arguments.
    /// </summary>
    public interface IParameterCollection : IEnumerable<ParameterId>
    {
        ParameterValue Get(ParameterId parameterId);
        IParameterCollection Merge(IParameterCollection @params);
        /// <summary>
        /// Map takes a value converter chosen per ParameterId and yields an IParameterCollection.
        /// ForEach takes the same per-ID choice but gets an Action instead.
        /// </summary>
        IParameterCollection Map(Func<ParameterId, Func<object, object>> mappingFunc);
        void ForEach(Func<ParameterId, Action<object>> mappingFunc);
    }
}
