using System.Collections.Generic;

namespace SybeTixServer
{
    /// <summary>
    /// This class represents a policy entry.
    /// </summary>
    public class PolicyEntry
    {
        /// <summary>
        /// The type and owning object id are set only by the constructor. The collection reference
        /// never changes, but its contents can be changed through Parameters.
        /// </summary>
        private string _type;
        private readonly PolicyParameterCollection _parameters = new PolicyParameterCollection();
        private System.Guid _policyObjectGuid;

        /// <summary>
        /// Initializes a new instance of the <see cref="PolicyEntry"/> class.
        /// </summary>
        /// <param name="type">The policy type.</param>
        /// <param name="policyObjectGuid">The <see cref="System.Guid"/> of the policy object, which this policy entry is associated with.</param>
        public PolicyEntry(string type, System.Guid policyObjectGuid)
        {
            _type = type;
            _policyObjectGuid = policyObjectGuid;
        }

        /// <summary>
        /// Gets the type of the policy.
        /// </summary>
        /// <value>The policy type.</value>
        public string Type
        {
            get
            {
                return _type;
            }
        }

        /// <summary>
        /// Gets the list of parameters for this policy.
        /// </summary>
        /// <value>The policy parameters.</value>
        public PolicyParameterCollection Parameters
        {
            get
            {
                return _parameters;
            }
        }

        /// <summary>
        /// Gets the object ID of the policy object, which this policy entry is associated with.
        /// </summary>
        /// <value>The Guid.</value>
        public System.Guid PolicyObjectGuid
        {
            get
            {
                return _policyObjectGuid;
            }
        }

        /// <summary>
        /// Creates new <see cref="PolicyEntry"/> object with parameters.
        /// </summary>
        /// <param name="type">The policy type.</param>
        /// <param name="parameterCollection">Policy paramer collection</param>
        /// <param name="policyObjectGuid">The <see cref="System.Guid"/> of the policy object, which this policy entry is associated with.</param>
        /// <returns>Returns new <see cref="PolicyEntry"/> object.</returns>
        public static PolicyEntry Create( string type, PolicyParameterCollection parameterCollection, System.Guid policyObjectGuid )
        {
            PolicyEntry policyEntry = new PolicyEntry( type, policyObjectGuid );
            // A null parameterCollection throws NullReferenceException here, after the entry has
            // been constructed.
            foreach( PolicyParameter param in parameterCollection )
            {
                policyEntry.Parameters.Add( param );
            }
            return policyEntry;
        }
    }

    /// <summary>
    /// A list of <see cref="PolicyEntry"/> objects.
    /// </summary>
    public class PolicyEntryCollection : System.Collections.ObjectModel.Collection<PolicyEntry>
    {
    }

    /// <summary>
    /// Represents a parameter for a policy entry.
    /// </summary>
    public class PolicyParameter
    {
        private string _name;
        private IList<string> _values;
        private bool _builtIn;

        /// <summary>
        /// Initializes a new instance of the <see cref="PolicyParameter"/> class.
        /// </summary>
        /// <param name="name">The parameter name.</param>
        /// <param name="values">The parameter values.</param>
        public PolicyParameter(string name, IList<string> values)
        {
            // The values are copied into a new array, so later changes to the caller's list do not
            // reach this parameter. A null list throws NullReferenceException at Count.
            string[] valuesArray = new string[values.Count];
            values.CopyTo( valuesArray, 0 );
            _name = name;
            // AsReadOnly wraps the array, so Add, Remove or index assignment through Values throws
            // NotSupportedException.
            _values = System.Array.AsReadOnly<string>(valuesArray);
            // Both constructors without the flag mark the parameter as built in. Only the
            // three-argument constructor or the setter can make it custom.
            _builtIn = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PolicyParameter"/> class.
        /// </summary>
        /// <param name="name">The parameter name.</param>
        /// <param name="value">The parameter value.</param>
        public PolicyParameter(string name, string value)
        {
            _name = name;
            // A null value is stored as one null element, so Value then returns null rather than
            // the empty string.
            this._values = System.Array.AsReadOnly<string>(new string[] { value });
            _builtIn = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PolicyParameter"/> class.
        /// </summary>
        /// <param name="name">The parameter name.</param>
        /// <param name="values">The parameter values.</param>
        /// <param name="bBuiltIn">Is a predefined parameter</param>
        public PolicyParameter(string name, IList<string> values, bool bBuiltIn)
        {
            string[] valuesArray = new string[values.Count];
            values.CopyTo(valuesArray, 0);
            _name = name;
            _values = System.Array.AsReadOnly<string>(valuesArray);
            _builtIn = bBuiltIn;
        }

        /// <summary>
        /// Gets the name of this policy parameter.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get
            {
                return _name;
            }
        }

        /// <summary>
        /// Gets the value of this policy parameter.
        /// </summary>
        /// <value>The value.</value>
        public string Value
        {
            get
            {
                // An empty list gives the empty string. With several values only the first is
                // returned, so ["a", "b"] gives "a".
                if ( _values.Count == 0 )
                {
                    return string.Empty;
                }
                return _values[0];
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this policy parameter is a built in parameter or a custom parameter.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this policy parameter is built in; otherwise, <c>false</c>.
        /// </value>
        public bool BuiltIn
        {
            get
            {
                return _builtIn;
            }
            set
            {
                _builtIn = value;
            }
        }

        /// <summary>
        /// Gets the values of this policy parameter.
        /// </summary>
        /// <value>The values.</value>
        public IList<string> Values
        {
            get
            {
                return _values;
            }
        }
    }
}
