/*
 * Pairs an attribute name with a list of values, where a null list stands for an attribute with no
 * value at all rather than an empty one. Values can be compared with any input shape that
 * QConvert.ToArray accepts, and more values can be appended to the list.
 */
using System.Collections.Generic;

using SybeTix.ArsPowerShellSnapIn.Utility;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
    public class DirectoryAttribute : IDirectoryAttribute
    {
        readonly string _name;
        readonly List<object> _values;

        public DirectoryAttribute(string name, object value)
        {
            _name = name;
            // A single value, array or collection passes through QConvert.ToArray before being
            // stored; null keeps the attribute valueless.
            _values = value != null ? new List<object>(QConvert.ToArray(value)) : null;
        }

        public DirectoryAttribute(string name, System.Collections.IEnumerable values)
        {
            _name = name;
            if (values == null)
            {
                _values = null;
                return;
            }
            _values = new List<object>();
            // Copies the enumeration into a new list instead of keeping the caller's collection.
            foreach (var value in values)
                _values.Add(value);
        }

        public string Name
        {
            get
            {
                return _name;
            }
        }

        public object Value
        {
            get
            {
                return QConvert.ToObject(_values);
            }
        }

        /// <summary>
        /// Compares two lists position by position, descending into elements that are themselves
        /// lists; order matters, so [1,2] and [2,1] differ, while [[1,2],3] and [[1,2],3] match
        /// through one recursive call.
        /// </summary>
        static bool _AreEqual(System.Collections.IList list1, System.Collections.IList list2)
        {
            if (list1.Count != list2.Count)
            {
                return false;
            }

            for (int i = 0; i < list1.Count; i++)
            {
                object value1 = list1[i];
                object value2 = list2[i];

                if ((value1 is System.Collections.IList) && (value2 is System.Collections.IList))
                {
                    if (!_AreEqual((System.Collections.IList)value1, (System.Collections.IList)value2))
                    {
                        return false;
                    }
                }
                else
                {
                    if (!(value1.Equals(value2)))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        public bool ValueEquals(object value)
        {
            // Two absent values match; an absent value never matches a present one.
            if (_values == null && value == null)
                return true;
            if (_values == null || value == null)
                return false;

            // The given value may be a single array, or an array of arrays,
            // or a collection of arrays or single values.
            // Convert it into an array of elements.

            var val = QConvert.ToArray(value);

            return _AreEqual(val, _values);
        }

        public void Add(object value)
        {
            _values.Add(value);
        }
    }
}
