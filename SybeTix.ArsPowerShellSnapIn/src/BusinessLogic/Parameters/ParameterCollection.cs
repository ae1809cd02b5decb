/*
 * Maps parameter ids to ParameterValue entries and returns an empty value for any id not set.
 * Merge combines two collections into a new one and refuses an id that has a value in both, while
 * Set removes an existing id when passed null.
 */
using System.Collections.Generic;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters
{
    public class ParameterCollection : IParameterCollection
    {
        /// <summary>
        /// Shared result for ids not set; sharing it is possible because a ParameterValue cannot be
        /// changed.
        /// </summary>
        readonly ParameterValue Empty = ParameterValue.Empty;
        readonly Dictionary<ParameterId, ParameterValue> _parameters = new Dictionary<ParameterId, ParameterValue>();

        public ParameterCollection()
        {
        }

        public ParameterCollection(IParameterCollection masterParameters)
        {
            // Copies every id of the source with the value its Get returns for that id.
            foreach (var o in masterParameters)
            {
                var value = masterParameters.Get(o);
                _parameters.Add(o, value);
            }
        }

        public ParameterValue Get(ParameterId parameterId)
        {
            ParameterValue value;
            if (!_parameters.TryGetValue(parameterId, out value))
                return Empty;
            return value;
        }

        public IParameterCollection Merge(IParameterCollection parameters)
        {
            // Builds the result on a copy, so neither this collection nor the argument is changed.
            var resultColleciton = new ParameterCollection(this);
            foreach (var o in parameters)
            {
                var newValue = parameters.Get(o);
                var resultValue = Get(o);
                // An id present in both throws ParametersMergeConflictException, e.g. merging
                // {Identity=a} with {Identity=b}; an id present only in the argument is added to
                // the result.
                if (!resultValue.IsEmpty && !newValue.IsEmpty)
                    throw new ParametersMergeConflictException();
                if (!newValue.IsEmpty)
                    resultColleciton.Set(o, newValue.Value);
            }
            return resultColleciton;
        }

        public void Set(ParameterId parameterId, object value)
        {
            if (_parameters.ContainsKey(parameterId))
            {
                // Null removes an existing entry; for an id not yet present, null is stored as a
                // given value, so IsEmpty reports false.
                if (value == null)
                    _parameters.Remove(parameterId);
                else
                {
                    var parameterValue = new ParameterValue(value);
                    _parameters[parameterId] = parameterValue;
                }
            }
            else
            {
                var parameterValue = new ParameterValue(value);
                _parameters.Add(parameterId, parameterValue);
            }
        }

        public IEnumerator<ParameterId> GetEnumerator()
        {
            foreach (var id in _parameters.Keys)
                yield return id;
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
