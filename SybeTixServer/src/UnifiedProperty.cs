using System.Collections.Generic;

namespace SybeTixServer
{
	/// <summary>
	/// Defines a unified representation of an ADSI property.
	/// </summary>
	public class UnifiedProperty
	{
		public UnifiedProperty(string name, UnifiedPropertyType type)
		{
			_name = name;
			_type = type;
		}

		public string Name
		{
			get { return _name; }
		}

		public UnifiedPropertyType Type
		{
			get { return _type; }
		}

		/// <summary>
		/// Returns the live list, not a copy. Edits through it show up in Value, Count and the
		/// indexer.
		/// </summary>
		public List<object> Values
		{
			get { return _values; }
		}

		/// <summary>
		/// Gets or sets the last value of the current property instance.
		/// </summary>
		public object Value
		{
			get
			{
				// Null both when there are no values and when the last value is null.
				return (_values.Count == 0) ? null : _values[_values.Count - 1];
			}

			set
			{
				// On an empty property, setting Value adds the first value. Otherwise it
				// overwrites only the last one and leaves earlier values untouched.
				if (_values.Count == 0)
				{
					_values.Add(value);
				}
				else
				{
					_values[_values.Count - 1] = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the specified value of current property instance.
		/// </summary>
		/// <param name="index">
		/// The zero-based index of the value to get or set, in the collection.
		/// </param>
		public object this[int index]
		{
			get
			{
				// An index outside 0 to Count - 1 throws from List<object>.
				return _values[index];
			}

			set
			{
				_values[index] = value;
			}
		}

		/// <summary>
		/// Gets the number of values of the current property instance.
		/// </summary>
		public int Count
		{
			get { return _values.Count; }
		}

		private readonly string _name;
		private readonly UnifiedPropertyType _type;
		private readonly List<object> _values = new List<object>();
	}
}
