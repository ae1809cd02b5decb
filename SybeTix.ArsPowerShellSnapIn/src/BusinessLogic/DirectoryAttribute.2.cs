/*
 * Holds an attribute's name and its values as a list, where a null list means the attribute has no
 * value. ValueEquals compares a value against that list element by element and in order,
 * descending into nested lists.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SybeTix.ArsPowerShellSnapIn.Utility;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic

{
	public class DirectoryAttribute : IDirectoryAttribute
	{
		private readonly string _name;
		private List<object> _values;

		public DirectoryAttribute(string name, object value)
		{
			_name = name;
			// A null value leaves the list null rather than empty, and ValueEquals treats that as
			// a separate state.
			_values = value != null ? new List<object>(QConvert.ToArray(value)) : null;
		}

		public DirectoryAttribute(string name, IEnumerable values)
		{
			_name = name;
			if (values == null)
			{
				_values = null;
				return;
			}

			_values = new List<object>();
			foreach (var v in values)
				_values.Add(v);
		}

		public string Name
		{
			get { return _name; }
		}

		public object Value
		{
			get { return _values.ToObject(); }
		}

		/// <summary>
		/// Order matters: [1, 2] against [2, 1] fails on the first element. Nested lists are
		/// compared by content rather than by reference.
		/// </summary>
		private static bool _AreEqual(IList list1, IList list2)
		{
			if (list1.Count != list2.Count)
				return false;

			for (int i = 0; i < list1.Count; ++i)
			{
				var val1 = list1[i];
				var val2 = list2[i];

				if (val1 is IList && val2 is IList)
				{
					if (!_AreEqual((IList)val1, (IList)val2))
						return false;
				}
				else if (!val1.Equals(val2))
				{
					return false;
				}
			}

			return true;
		}

		public bool ValueEquals(object value)
		{
			if (_values == null && value == null)
				return true;

			if (_values == null || value == null)
				return false;

			// QConvert.ToArray puts the incoming value in list form so it can be compared with the
			// stored list.
			var attrValue = QConvert.ToArray(value);
			return _AreEqual(attrValue, _values);
		}

		/// <summary>
		/// An attribute with no value gets its first.
		/// </summary>
		public void Add(object value)
		{
			if (_values == null)
				_values = new List<object>();
			_values.Add(value);
		}
	}
}
