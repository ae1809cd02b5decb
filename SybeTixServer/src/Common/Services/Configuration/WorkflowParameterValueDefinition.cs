/*
 * Describes where a parameter's value comes from: a script function (IsScriptSource, ScriptGuid,
 * Function) or a list of values. Value is a shortcut to the last entry of that list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SybeTixServer.Common.Services.Configuration
{
	public class WorkflowParameterValueDefinition
	{
		public bool IsScriptSource { get; set; }
		
		public Guid? ScriptGuid { get; set; }
		public string Function { get; set; }
		
		public List<WorkflowParameterValue> Values
		{
			get
			{
				return this._values;
			}
		}

		/// <summary>
		/// The getter gives the last entry, or null when the list is empty. The setter replaces the
		/// last entry, or appends when the list is empty. So setting c on [a, b] gives [a, c].
		/// </summary>
		public WorkflowParameterValue Value
		{
			get
			{
				if (this._values.Count > 0)
					return this._values[this._values.Count - 1];

				return null;
			}
			set
			{
				if (this._values.Count > 0)
				{
					this._values[this._values.Count - 1] = value;
				}
				else
				{
					this._values.Add(value);
				}
			}
		}

		public WorkflowParameterValueDefinition Clone()
		{
			WorkflowParameterValueDefinition clone = new WorkflowParameterValueDefinition()
			{
				IsScriptSource = this.IsScriptSource,
				ScriptGuid = this.ScriptGuid,
				Function = this.Function,
			};

			// Null entries are dropped, so [a, null] clones to a single entry.
			clone.Values.AddRange(from e in this.Values
			                      where e != null
			                      select e.Clone());
			return clone;
		}

		private readonly List<WorkflowParameterValue> _values
			= new List<WorkflowParameterValue>();
	}
}
