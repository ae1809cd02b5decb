/*
 * Records one queued change to a named attribute: whether values are added, deleted or replace the
 * attribute, together with those values, all fixed at construction.
 */
using System.Collections.Generic;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
	public enum AttributeOperation
	{
		Add,
		Delete,
		Replace
	};

	public class AttributeModification
	{
		private readonly string _name;
		private readonly AttributeOperation _operation;
		private readonly List<object> _values;

		public AttributeModification(string name, AttributeOperation operation, IEnumerable<object> values)
		{
			_name = name;
			_operation = operation;
			// The values are copied, so later changes to the caller's sequence do not reach this
			// record.
			_values = new List<object>(values);
		}

		public string AttributeName
		{
			get { return _name; }
		}

		public AttributeOperation Operation
		{
			get { return _operation; }
		}

		public object[] Values
		{
			get
			{
				// Each read returns a fresh copy, so callers cannot change the stored values.
				var valueArray = new object[_values.Count];
				_values.CopyTo(valueArray, 0);
				return valueArray;
			}
		}
	}
}
