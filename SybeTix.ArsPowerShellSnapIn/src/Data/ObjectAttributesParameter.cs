using System.Collections;
using System.Management.Automation;

namespace SybeTix.ArsPowerShellSnapIn.Data
{
    /// <summary>
    ///     Represents an object attributes parameter to management methods.
    /// </summary>
    public class ObjectAttributesParameter
    {
        /// <summary>
        /// Holds either a PSObject or a Hashtable, depending on the constructor used; users of
        /// Value must check which one it is.
        /// </summary>
        private readonly object _value;

        /// <summary>
        /// PowerShell can convert an argument to this type through a matching one-argument
        /// constructor.
        /// </summary>
        public ObjectAttributesParameter(PSObject value)
        {
            _value = value;
        }

        public ObjectAttributesParameter(Hashtable value)
        {
            _value = value;
        }

        /// <summary>
        ///     The value passed as the parameter.
        /// </summary>
        public object Value
        {
            get { return _value; }
        }
    }
}
