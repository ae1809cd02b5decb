/*
 * Maps parameter ids to values and answers missing ids with an empty value instead of throwing.
 * Merge, Map and the copying constructor build new collections and leave the source unchanged.
 * ForEach runs a per-id action on each stored value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SybeTix.ArsPowerShellSnapIn.Utility;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters
{
	public class ParameterCollection : IParameterCollection
	{
		private readonly ParameterValue empty = ParameterValue.Empty;
		private readonly Dictionary<ParameterId, ParameterValue> parameters = new Dictionary<ParameterId, ParameterValue>();

		public ParameterCollection()
		{
		}

		public ParameterCollection(IParameterCollection masterParameters)
		{
			foreach(var param in masterParameters)
			{
				var value = masterParameters.Get(param);
				parameters.Add(param, value);
			}
		}

		public ParameterCollection(ParameterId id, object value)
		{
			parameters.Add(id, new ParameterValue(value));
		}

		public ParameterValue Get(ParameterId parameterId)
		{
			ParameterValue ret;
			if (!parameters.TryGetValue(parameterId, out ret))
			{
				// The same empty instance is returned for every missing id of this collection.
				return empty;
			}
			return ret;
		}

		/// <summary>
		/// Returns a copy with the other collection's given values added. An id given in both
		/// throws, even when the two values are equal.
		/// </summary>
		public IParameterCollection Merge(IParameterCollection @params)
		{
			var clone = new ParameterCollection(this);
			foreach(var param in @params)
			{
				var value = @params.Get(param);
				var cloneV = this.Get(param);
				if (!cloneV.IsEmpty && !value.IsEmpty)
					throw new ParametersMergeConflictException();

				if (!value.IsEmpty) clone.Set(param, value.Value);
			}
			return clone;
		}

		public IParameterCollection Map(Func<ParameterId, Func<object, object>> mappingFunc)
		{
			var clone = new ParameterCollection();
			foreach(var kvp in parameters)
			{
				// The mapping function is asked once per stored id for the converter to apply to
				// that id's value.
				Func<object, object> func = mappingFunc(kvp.Key);
				clone.Set(kvp.Key, func((kvp.Value).Value));
			}
			return clone;
		}

		public void ForEach(Func<ParameterId, Action<object>> mappingFunc)
		{
			foreach (var kvp in parameters)
			{
				Action<object> act = mappingFunc(kvp.Key);
				act(kvp.Value.Value);
			}
		}

		/// <summary>
		/// A new id is stored even for null, which then counts as given, while null for an id
		/// already present removes it. Example: calling Set(a, null) twice first stores null, then
		/// removes a.
		/// </summary>
		public void Set(ParameterId parameterId, object value)
		{
			ParameterValue obj;
			if (!parameters.ContainsKey(parameterId))
			{
				parameters.Add(parameterId, new ParameterValue(value));
				return;
			}
			if(value == null)
			{
				parameters.Remove(parameterId);
				return;
			}
			obj = new ParameterValue(value);
			this.parameters[parameterId] = obj;
		}

		public IEnumerator<ParameterId> GetEnumerator()
		{
			return parameters.Keys.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}
	}
}
