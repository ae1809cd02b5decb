/*
 * Wraps an optional parameter value so that a parameter not given (IsEmpty) is told apart from one
 * given as null.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
    public class ParameterValue
    {
        private readonly object _value;
        private readonly bool _exist;

        private ParameterValue()
        {
        }

        public static ParameterValue Empty
        {
            // Each read makes a new empty instance, so test with IsEmpty rather than comparing
            // references.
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
