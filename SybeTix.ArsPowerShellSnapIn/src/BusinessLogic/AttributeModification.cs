/*
 * One pending change to a directory attribute: the attribute name, whether values are replaced,
 * added or deleted, and the values involved; nothing can be changed after construction.
 */
using System.Collections.Generic;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
    public class AttributeModification
    {
        private readonly string _name;
        private readonly AttributeOperation _operation;
        private readonly List<object> _values;

        public AttributeModification(string name, AttributeOperation operation, IEnumerable<object> values)
        {
            _name = name;
            _operation = operation;
            // Copies the values, so later changes to the caller's sequence do not alter the
            // modification.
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
                // Returns a fresh array on each call, so callers can change it without touching
                // the stored list.
                var values = new object[_values.Count];
                _values.CopyTo(values, 0);
                return values;
            }
        }
    }
}
