/*
 * Pairs a value with an optional label that serves as its text form, while it compares, hashes and
 * converts as the bare value. Implicit conversions let it stand in for T and back, but wrapping
 * this way leaves the label null, and unwrapping drops the label.
 */
using System;

namespace SybeTix.ArsPowerShellSnapIn.Data
{
    public struct DisplayNameWrapper<T>
    {
        private readonly T _innerObject;
        private string _displayName;

        /// <summary>
        /// Declared on every DisplayNameWrapper&lt;T&gt;, but it always builds a bool wrapper
        /// labelled "Yes" or "No".
        /// </summary>
        public static DisplayNameWrapper<bool> WrapBoolean (bool value)
        {
            DisplayNameWrapper<bool> result =
                new DisplayNameWrapper<bool> (value) { DisplayName = value ? "Yes" : "No" };
            return result;
        }

        public DisplayNameWrapper(T innerObject)
        {
            _innerObject = innerObject;
            _displayName = null;
        }

        public T Value
        {
            get { return _innerObject; }
        }

        public string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }

        public static implicit operator T(DisplayNameWrapper<T> value)
        {           
            return value.Value;
        }

        public static implicit operator DisplayNameWrapper<T>(T value)
        {
            return new DisplayNameWrapper<T>(value);
        }

        public override string ToString()
        {
            return _displayName == null ? _innerObject.ToString() : DisplayName;
        }

        /// <summary>
        /// The label is ignored here: WrapBoolean(true) equals both true and an unlabelled wrapper
        /// of true. This matches GetHashCode, which hashes only the value.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is T)
                return obj.Equals(_innerObject);

            if (obj is DisplayNameWrapper<T>)
                return ((DisplayNameWrapper<T>) obj)._innerObject.Equals(_innerObject);

            return false;
        }

        public override int GetHashCode()
        {
            return _innerObject.GetHashCode();
        }
    }
}
