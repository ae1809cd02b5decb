/*
 * Wraps a parameter value with a flag that tells "given as null" apart from "not given": Empty has
 * IsEmpty true, while new ParameterValue(null) has it false.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
	public class ParameterValue
	{
		private readonly object _value;
		private readonly bool _exist; 

		private ParameterValue() {}

		public static ParameterValue Empty
		{
			get { return new ParameterValue(); }
		}

		public ParameterValue(object value)
		{
			_value = value;
			_exist = true;
		}

		public object Value
		{
			get { return _value; }
		}

		public bool IsEmpty
		{
			get { return !_exist; }
		}
	}
}
