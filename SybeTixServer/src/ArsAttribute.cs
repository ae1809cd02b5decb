using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Principal;

namespace SybeTixServer
{
	/// <summary>
    /// Represents an attribute of an Active Directory object.
	/// </summary>
    public class ArsAttribute : IList
	{
        private readonly string _name;
        private readonly ArsAttributeType _type;
        private readonly ArsAttributeOperation _operation;

        /// <summary>
        /// Makes a new attribute instance representing a vacant attribute.
        /// </summary>
        /// <param name="name">
        /// The name of the attribute.
        /// </param>
        /// <param name="type">
        /// The type of the attribute values.
        /// </param>
        /// <param name="operation">
        /// The type of operation to be done with the attribute.
        /// </param>
        protected internal ArsAttribute(string name, ArsAttributeType type, ArsAttributeOperation operation)
        {
            _name = name;
            _type = type;
            _operation = operation;
        }

        /// <summary>
        /// Gets the name of this attribute.
        /// </summary>
        /// <value>
        /// The name of this attribute.
        /// </value>
        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// Gets the type of this attribute.
        /// </summary>
        /// <value>
        /// The type of this attribute.
        /// </value>
        public ArsAttributeType Type
        {
            get { return _type; }
        }

        /// <summary>
        /// Gets the type of operation to be done with this attribute.
        /// </summary>
        /// <value>
        /// The type of operation to be done with this attribute.
        /// </value>
        public ArsAttributeOperation Operation
        {
            get { return _operation; }
        }

        #region Factory methods
        
        /// <summary>
        /// Makes a new string-valued attribute.
        /// </summary>
        /// <param name="name">
        /// The name of the attribute.
        /// </param>
        /// <param name="value">
        /// The value of the attribute.
        /// </param>
        /// <returns>
        /// A new string-valued attribute.
        /// </returns>
        public static ArsAttribute Create(string name, string value)
        {
            return new ArsStringAttribute(name, value, ArsAttributeOperation.Replace);
        }
        
        /// <summary>
        /// Makes a new string-valued attribute.
        /// </summary>
        /// <param name="name">
        /// The name of the attribute.
        /// </param>
        /// <param name="value">
        /// The value of the attribute.
        /// </param>
        /// <param name="operation">
        /// The type of operation to be done with the new attribute.
        /// </param>
        /// <returns>
        /// A new string-valued attribute.
        /// </returns>
        public static ArsAttribute Create(string name, string value, ArsAttributeOperation operation)
        {
            return new ArsStringAttribute(name, value, operation);
        }

        /// <summary>
        /// Makes a new string-valued multi-value attribute.
        /// </summary>
        /// <param name="name">
        /// The name of the attribute.
        /// </param>
        /// <param name="values">
        /// The values of the attribute.
        /// </param>
        /// <returns>
        /// A new string-valued multi-value attribute.
        /// </returns>
        /// <remarks>
        /// This method returns a single-value attribute rather than multi-value one,
        /// if <paramref name="values"/> is empty or has just a single element.
        /// </remarks>
        public static ArsAttribute Create(string name, IList<string> values)
        {
            return Create(name, values, ArsAttributeOperation.Replace);
        }

        /// <summary>
        /// Makes a new string-valued multi-value attribute.
        /// </summary>
        /// <param name="name">
        /// The name of the attribute.
        /// </param>
        /// <param name="values">
        /// The values of the attribute.
        /// </param>
        /// <param name="operation">
        /// The type of operation to be done with the new attribute.
        /// </param>
        /// <returns>
        /// A new string-valued multi-value attribute.
        /// </returns>
        /// <remarks>
        /// This method returns a single-value attribute rather than multi-value one,
        /// if <paramref name="values"/> is empty or has just a single element.
        /// </remarks>
        public static ArsAttribute Create(string name, IList<string> values, ArsAttributeOperation operation)
        {
            // Zero values give a vacant base attribute that keeps the declared type, one value
            // gives the single-value class, and two or more give the multi-value class, so the
            // multi-value classes never hold an empty array.
            switch (values.Count) {
            case 0:
                return new ArsAttribute(name, ArsAttributeType.String, operation);
            case 1:
                return new ArsStringAttribute(name, values[0], operation);
            default:
                // The values are copied into a new array, so later changes to the caller's list do
                // not reach the attribute.
                return new ArsMVStringAttribute(name, IListToArray(values), operation);
            }
        }

        /// <summary>
        /// Makes a new Boolean-valued attribute.
        /// </summary>
        /// <param name="name">
        /// The name of the attribute.
        /// </param>
        /// <param name="value">
        /// The value of the attribute.
        /// </param>
        /// <returns>
        /// A new Boolean-valued attribute.
        /// </returns>
        public static ArsAttribute Create(string name, bool value)
        {
            return new ArsBooleanAttribute(name, value, ArsAttributeOperation.Replace);
        }
        
        /// <summary>
        /// Makes a new Boolean-valued attribute.
        /// </summary>
        /// <param name="name">
        /// The name of the attribute.
        /// </param>
        /// <param name="value">
        /// The value of the attribute.
        /// </param>
        /// <param name="operation">
        /// The type of operation to be done with the new attribute.
        /// </param>
        /// <returns>
        /// A new Boolean-valued attribute.
        /// </returns>
        public static ArsAttribute Create(string name, bool value, ArsAttributeOperation operation)
        {
            return new ArsBooleanAttribute(name, value, operation);
        }
        
        /// <summary>
        /// Makes a new Boolean-valued multi-value attribute.
        /// </summary>
        /// <param name="name">
        /// The name of the attribute.
        /// </param>
        /// <param name="values">
        /// The values of the attribute.
        /// </param>
        /// <returns>
        /// A new Boolean-valued multi-value attribute.
        /// </returns>
        /// <remarks>
        /// This method returns a single-value attribute rather than multi-value one,
        /// if <paramref name="values"/> is empty or has just a single element.
        /// </remarks>
        public static ArsAttribute Create(string name, IList<bool> values)
        {
            return Create(name, values, ArsAttributeOperation.Replace);
        }

        /// <summary>
        /// Makes a new Boolean-valued multi-value attribute.
        /// </summary>
        /// <param name="name">
        /// The name of the attribute.
        /// </param>
        /// <param name="values">
        /// The values of the attribute.
        /// </param>
        /// <param name="operation">
        /// The type of operation to be done with the new attribute.
        /// </param>
        /// <returns>
        /// A new Boolean-valued multi-value attribute.
        /// </returns>
        /// <remarks>
        /// This method returns a single-value attribute rather than multi-value one,
        /// if <paramref name="values"/> is empty or has just a single element.
        /// </remarks>
        public static ArsAttribute Create(string name, IList<bool> values, ArsAttributeOperation operation)
        {
            switch (values.Count) {
            case 0:
                return new ArsAttribute(name, ArsAttributeType.Boolean, operation);
            case 1:
                return new ArsBooleanAttribute(name, values[0], operation);
            default:
                return new ArsMVBooleanAttribute(name, IListToArray(values), operation);
            }
        }
        
        /// <summary>
        /// Makes a new integer-valued attribute.
        /// </summary>
        /// <param name="name">
        /// The name of the attribute.
        /// </param>
        /// <param name="value">
        /// The value of the attribute.
        /// </param>
        /// <returns>
        /// A new integer-valued attribute.
        /// </returns>
        public static ArsAttribute Create(string name, int value)
        {
            return new ArsIntegerAttribute(name, value, ArsAttributeOperation.Replace);
        }

        /// <summary>
        /// Makes a new integer-valued attribute.
        /// </summary>
        /// <param name="name">
        /// The name of the attribute.
        /// </param>
        /// <param name="value">
        /// The value of the attribute.
        /// </param>
        /// <param name="operation">
        /// The type of operation to be done with the new attribute.
        /// </param>
        /// <returns>
        /// A new integer-valued attribute.
        /// </returns>
        public static ArsAttribute Create(string name, int value, ArsAttributeOperation operation)
        {
            return new ArsIntegerAttribute(name, value, operation);
        }
        
        /// <summary>
        /// Makes a new integer-valued multi-value attribute.
        /// </summary>
        /// <param name="name">
        /// The name of the attribute.
        /// </param>
        /// <param name="values">
        /// The values of the attribute.
        /// </param>
        /// <returns>
        /// A new integer-valued multi-value attribute.
        /// </returns>
        /// <remarks>
        /// This method returns a single-value attribute rather than multi-value one,
        /// if <paramref name="values"/> is empty or has just a single element.
        /// </remarks>
        public static ArsAttribute Create(string name, IList<int> values)
        {
            return Create(name, values, ArsAttributeOperation.Replace);
        }

        /// <summary>
        /// Makes a new integer-valued multi-value attribute.
        /// </summary>
        /// <param name="name">
        /// The name of the attribute.
        /// </param>
        /// <param name="values">
        /// The values of the attribute.
        /// </param>
        /// <param name="operation">
        /// The type of operation to be done with the new attribute.
        /// </param>
        /// <returns>
        /// A new integer-valued multi-value attribute.
        /// </returns>
        /// <remarks>
        /// This method returns a single-value attribute rather than multi-value one,
        /// if <paramref name="values"/> is empty or has just a single element.
        /// </remarks>
        public static ArsAttribute Create(string name, IList<int> values, ArsAttributeOperation operation)
        {
            switch (values.Count) {
            case 0:
                return new ArsAttribute(name, ArsAttributeType.Integer, operation);
            case 1:
                return new ArsIntegerAttribute(name, values[0], operation);
            default:
                return new ArsMVIntegerAttribute(name, IListToArray(values), operation);
            }
        }

        /// <summary>
        /// Makes a new large integer-valued attribute.
        /// </summary>
        /// <param name="name">
        /// The name of the attribute.
        /// </param>
        /// <param name="value">
        /// The value of the attribute.
        /// </param>
        /// <returns>
        /// A new large integer-valued attribute.
        /// </returns>
        public static ArsAttribute Create(string name, long value)
        {
            return new ArsLargeIntegerAttribute(name, value, ArsAttributeOperation.Replace);
        }

        /// <summary>
        /// Makes a new large integer-valued attribute.
        /// </summary>
        /// <param name="name">
        /// The name of the attribute.
        /// </param>
        /// <param name="value">
        /// The value of the attribute.
        /// </param>
        /// <param name="operation">
        /// The type of operation to be done with the new attribute.
        /// </param>
        /// <returns>
        /// A new large integer-valued attribute.
        /// </returns>
        public static ArsAttribute Create(string name, long value, ArsAttributeOperation operation)
        {
            return new ArsLargeIntegerAttribute(name, value, operation);
        }

        /// <summary>
        /// Makes a new large integer-valued multi-value attribute.
        /// </summary>
        /// <param name="name">
        /// The name of the attribute.
        /// </param>
        /// <param name="values">
        /// The values of the attribute.
        /// </param>
        /// <returns>
        /// A new large integer-valued multi-value attribute.
        /// </returns>
        /// <remarks>
        /// This method returns a single-value attribute rather than multi-value one,
        /// if <paramref name="values"/> is empty or has just a single element.
        /// </remarks>
        public static ArsAttribute Create(string name, IList<long> values)
        {
            return Create(name, values, ArsAttributeOperation.Replace);
        }

        /// <summary>
        /// Makes a new large integer-valued multi-value attribute.
        /// </summary>
        /// <param name="name">
        /// The name of the attribute.
        /// </param>
        /// <param name="values">
        /// The values of the attribute.
        /// </param>
        /// <param name="operation">
        /// The type of operation to be done with the new attribute.
        /// </param>
        /// <returns>
        /// A new large integer-valued multi-value attribute.
        /// </returns>
        /// <remarks>
        /// This method returns a single-value attribute rather than multi-value one,
        /// if <paramref name="values"/> is empty or has just a single element.
        /// </remarks>
        public static ArsAttribute Create(string name, IList<long> values, ArsAttributeOperation operation)
        {
            switch (values.Count) {
            case 0:
                return new ArsAttribute(name, ArsAttributeType.LargeInteger, operation);
            case 1:
                return new ArsLargeIntegerAttribute(name, values[0], operation);
            default:
                return new ArsMVLargeIntegerAttribute(name, IListToArray(values), operation);
            }
        }
        
        /// <summary>
        /// Makes a new DateTime-valued attribute.
        /// </summary>
        /// <param name="name">
        /// The name of the attribute.
        /// </param>
        /// <param name="value">
        /// The value of the attribute.
        /// </param>
        /// <returns>
        /// A new DateTime-valued attribute.
        /// </returns>
        public static ArsAttribute Create(string name, DateTime value)
        {
            return new ArsDateTimeAttribute(name, value, ArsAttributeOperation.Replace);
        }

        /// <summary>
        /// Makes a new DateTime-valued attribute.
        /// </summary>
        /// <param name="name">
        /// The name of the attribute.
        /// </param>
        /// <param name="value">
        /// The value of the attribute.
        /// </param>
        /// <param name="operation">
        /// The type of operation to be done with the new attribute.
        /// </param>
        /// <returns>
        /// A new DateTime-valued attribute.
        /// </returns>
        public static ArsAttribute Create(string name, DateTime value, ArsAttributeOperation operation)
        {
            return new ArsDateTimeAttribute(name, value, operation);
        }

        /// <summary>
        /// Makes a new DateTime-valued multi-value attribute.
        /// </summary>
        /// <param name="name">
        /// The name of the attribute.
        /// </param>
        /// <param name="values">
        /// The values of the attribute.
        /// </param>
        /// <returns>
        /// A new DateTime-valued multi-value attribute.
        /// </returns>
        /// <remarks>
        /// This method returns a single-value attribute rather than multi-value one,
        /// if <paramref name="values"/> is empty or has just a single element.
        /// </remarks>
        public static ArsAttribute Create(string name, IList<DateTime> values)
        {
            return Create(name, values, ArsAttributeOperation.Replace);
        }

        /// <summary>
        /// Makes a new DateTime-valued multi-value attribute.
        /// </summary>
        /// <param name="name">
        /// The name of the attribute.
        /// </param>
        /// <param name="values">
        /// The values of the attribute.
        /// </param>
        /// <param name="operation">
        /// The type of operation to be done with the new attribute.
        /// </param>
        /// <returns>
        /// A new DateTime-valued multi-value attribute.
        /// </returns>
        /// <remarks>
        /// This method returns a single-value attribute rather than multi-value one,
        /// if <paramref name="values"/> is empty or has just a single element.
        /// </remarks>
        public static ArsAttribute Create(string name, IList<DateTime> values, ArsAttributeOperation operation)
        {
            switch (values.Count) {
            case 0:
                return new ArsAttribute(name, ArsAttributeType.DateTime, operation);
            case 1:
                return new ArsDateTimeAttribute(name, values[0], operation);
            default:
                return new ArsMVDateTimeAttribute(name, IListToArray(values), operation);
            }
        }

        /// <summary>
        /// Makes a new binary attribute.
        /// </summary>
        /// <param name="name">
        /// The name of the attribute.
        /// </param>
        /// <param name="value">
        /// The value of the attribute.
        /// </param>
        /// <returns>
        /// A new binary attribute.
        /// </returns>
        public static ArsAttribute Create(string name, byte[] value)
        {
            return new ArsOctetStringAttribute(name, value, ArsAttributeOperation.Replace);
        }

        /// <summary>
        /// Makes a new binary attribute.
        /// </summary>
        /// <param name="name">
        /// The name of the attribute.
        /// </param>
        /// <param name="value">
        /// The value of the attribute.
        /// </param>
        /// <param name="operation">
        /// The type of operation to be done with the new attribute.
        /// </param>
        /// <returns>
        /// A new binary attribute.
        /// </returns>
        public static ArsAttribute Create(string name, byte[] value, ArsAttributeOperation operation)
        {
            return new ArsOctetStringAttribute(name, value, operation);
        }
        
        /// <summary>
        /// Makes a new binary attribute.
        /// </summary>
        /// <param name="name">
        /// The name of the attribute.
        /// </param>
        /// <param name="value">
        /// The value of the attribute.
        /// </param>
        /// <returns>
        /// A new binary attribute.
        /// </returns>
        public static ArsAttribute Create(string name, Guid value)
        {
            return new ArsOctetStringAttribute(name, value.ToByteArray(), ArsAttributeOperation.Replace);
        }

        /// <summary>
        /// Makes a new binary attribute.
        /// </summary>
        /// <param name="name">
        /// The name of the attribute.
        /// </param>
        /// <param name="sid">
        /// The value of the attribute.
        /// </param>
        /// <returns>
        /// A new binary attribute.
        /// </returns>
        public static ArsAttribute Create(string name, SecurityIdentifier sid)
        {
            // A null SID gives a vacant binary attribute rather than throwing.
            if (sid == null)
                return new ArsAttribute(name, ArsAttributeType.OctetString, ArsAttributeOperation.Replace);
            else
                return new ArsOctetStringAttribute(name, GetSidBytes(sid), ArsAttributeOperation.Replace);
        }

        /// <summary>
        /// Makes a new binary multi-value attribute.
        /// </summary>
        /// <param name="name">
        /// The name of the attribute.
        /// </param>
        /// <param name="values">
        /// The values of the attribute.
        /// </param>
        /// <returns>
        /// A new binary multi-value attribute.
        /// </returns>
        /// <remarks>
        /// This method returns a single-value attribute rather than multi-value one,
        /// if <paramref name="values"/> is empty or has just a single element.
        /// </remarks>
        public static ArsAttribute Create(string name, IList<byte[]> values)
        {
            return Create(name, values, ArsAttributeOperation.Replace);
        }

        /// <summary>
        /// Makes a new binary multi-value attribute.
        /// </summary>
        /// <param name="name">
        /// The name of the attribute.
        /// </param>
        /// <param name="values">
        /// The values of the attribute.
        /// </param>
        /// <param name="operation">
        /// The type of operation to be done with the new attribute.
        /// </param>
        /// <returns>
        /// A new binary multi-value attribute.
        /// </returns>
        /// <remarks>
        /// This method returns a single-value attribute rather than multi-value one,
        /// if <paramref name="values"/> is empty or has just a single element.
        /// </remarks>
        public static ArsAttribute Create(string name, IList<byte[]> values, ArsAttributeOperation operation)
        {
            switch (values.Count) {
            case 0:
                return new ArsAttribute(name, ArsAttributeType.OctetString, operation);
            case 1:
                return new ArsOctetStringAttribute(name, values[0], operation);
            default:
                return new ArsMVOctetStringAttribute(name, IListToArray(values), operation);
            }
        }

        /// <summary>
        /// Makes a new binary multi-value attribute.
        /// </summary>
        /// <param name="name">
        /// The name of the attribute.
        /// </param>
        /// <param name="values">
        /// The values of the attribute.
        /// </param>
        /// <returns>
        /// A new binary multi-value attribute.
        /// </returns>
        /// <remarks>
        /// This method returns a single-value attribute rather than multi-value one,
        /// if <paramref name="values"/> is empty or has just a single element.
        /// </remarks>
        public static ArsAttribute Create(string name, IList<Guid> values)
        {
            return Create(name, values, ArsAttributeOperation.Replace);
        }

        /// <summary>
        /// Makes a new binary multi-value attribute.
        /// </summary>
        /// <param name="name">
        /// The name of the attribute.
        /// </param>
        /// <param name="values">
        /// The values of the attribute.
        /// </param>
        /// <param name="operation">
        /// The type of operation to be done with the new attribute.
        /// </param>
        /// <returns>
        /// A new binary multi-value attribute.
        /// </returns>
        /// <remarks>
        /// This method returns a single-value attribute rather than multi-value one,
        /// if <paramref name="values"/> is empty or has just a single element.
        /// </remarks>
        public static ArsAttribute Create(string name, IList<Guid> values, ArsAttributeOperation operation)
        {
            // Each GUID becomes its 16-byte form, and the byte-array overload then picks vacant,
            // single or multi-value from the count.
            byte[][] bytes = new byte[values.Count][];
            for (int i = 0; i < bytes.Length; i++)
                bytes[i] = values[i].ToByteArray();
            return Create(name, bytes, operation);
        }
        
        /// <summary>
        /// Makes a new binary multi-value attribute.
        /// </summary>
        /// <param name="name">
        /// The name of the attribute.
        /// </param>
        /// <param name="values">
        /// The values of the attribute.
        /// </param>
        /// <returns>
        /// A new binary multi-value attribute.
        /// </returns>
        /// <remarks>
        /// This method returns a single-value attribute rather than multi-value one,
        /// if <paramref name="values"/> is empty or has just a single element.
        /// </remarks>
        public static ArsAttribute Create(string name, IList<SecurityIdentifier> values)
        {
            return Create(name, values, ArsAttributeOperation.Replace);
        }

        /// <summary>
        /// Makes a new binary multi-value attribute.
        /// </summary>
        /// <param name="name">
        /// The name of the attribute.
        /// </param>
        /// <param name="values">
        /// The values of the attribute.
        /// </param>
        /// <param name="operation">
        /// The type of operation to be done with the new attribute.
        /// </param>
        /// <returns>
        /// A new binary multi-value attribute.
        /// </returns>
        /// <remarks>
        /// This method returns a single-value attribute rather than multi-value one,
        /// if <paramref name="values"/> is empty or has just a single element.
        /// </remarks>
        public static ArsAttribute Create(string name, IList<SecurityIdentifier> values, ArsAttributeOperation operation)
        {
            // Null SIDs are skipped, so the count that decides single or multi-value is that of
            // the non-null entries; a list of only nulls gives a vacant attribute.
            List<byte[]> sidBytes = new List<byte[]>(values.Count);
            foreach (SecurityIdentifier v in values)
            {
                if (v != null)
                    sidBytes.Add(GetSidBytes(v));
            }
            return Create(name, sidBytes, operation);
        }

        private static byte[] GetSidBytes(SecurityIdentifier sid)
        {
            // The buffer is sized from BinaryLength so GetBinaryForm fills it exactly, with no
            // trailing bytes.
            byte[] value = new byte[sid.BinaryLength];
            sid.GetBinaryForm(value, 0);
            return value;
        }
        
        private static T[] IListToArray<T>(IList<T> list)
        {
            T[] a = new T[list.Count];
            list.CopyTo(a, 0);
            return a;
        }

        private static T[] ObjListToArray<T>(IList list)
        {
            // Typed lists take the fast path and are copied whole.
            IList<T> lt = list as IList<T>;
            if (lt != null)
                return IListToArray(lt);
            T[] a = new T[list.Count];
            for (int j = 0; j < a.Length; j++)
            {
                object o = list[j];
                // For an untyped list, an element of the wrong type, or a null where T is a value
                // type, raises InvalidCastException. For example, a list of "a", 5 and "b" read as
                // strings throws.
                if ((o != null && !(o is T)) || (o == null && default(T) != null))
                    throw new InvalidCastException();
                a[j] = (T)o;
            }
            return a;
        }

        /// <summary>
        /// Makes a new vacant attribute of unspecified type.
        /// </summary>
        /// <param name="name">
        /// The name of the attribute.
        /// </param>
        /// <returns>
        /// A new vacant attribute of unspecified type.
        /// </returns>
        public static ArsAttribute Create(string name)
        {
            return new ArsAttribute(name, ArsAttributeType.Unspecified, ArsAttributeOperation.Replace);
        }

        /// <summary>
        /// Makes a new attribute of the specified type.
        /// </summary>
        /// <param name="name">
        /// The name of the attribute.
        /// </param>
        /// <param name="type">
        /// The type of the attribute.
        /// </param>
        /// <param name="values">
        /// The values of the attribute.
        /// </param>
        /// <returns>
        /// A new attribute having the specified type.
        /// </returns>
        /// <exception cref="InvalidCastException">
        /// <para>The attribute is string-valued, but <paramref name="values"/>
        /// contains a non-string element.</para>
        /// <para>-- or --</para>
        /// <para>The attribute is Boolean-valued, but <paramref name="values"/>
        /// contains a non-Boolean element.</para>
        /// <para>-- or --</para>
        /// <para>The attribute is integer-valued, but <paramref name="values"/>
        /// contains a non-integer element.</para>
        /// <para>-- or --</para>
        /// <para>The attribute is DateTime-valued, but <paramref name="values"/>
        /// contains a non-DateTime element.</para>
        /// <para>-- or --</para>
        /// <para>The attribute is binary, but <paramref name="values"/>
        /// contains a non-binary element.</para>
        /// </exception>        
        public static ArsAttribute Create(string name, ArsAttributeType type, IList values)
        {
            return Create(name, type, values, ArsAttributeOperation.Replace);
        }

        /// <summary>
        /// Makes a new attribute of the specified type.
        /// </summary>
        /// <param name="name">
        /// The name of the attribute.
        /// </param>
        /// <param name="type">
        /// The type of the attribute.
        /// </param>
        /// <param name="values">
        /// The values of the attribute.
        /// </param>
        /// <param name="operation">
        /// The type of operation to be done with the new attribute.
        /// </param>
        /// <returns>
        /// A new attribute having the specified type.
        /// </returns>
        /// <exception cref="InvalidCastException">
        /// <para>The attribute is string-valued, but <paramref name="values"/>
        /// contains a non-string element.</para>
        /// <para>-- or --</para>
        /// <para>The attribute is Boolean-valued, but <paramref name="values"/>
        /// contains a non-Boolean element.</para>
        /// <para>-- or --</para>
        /// <para>The attribute is integer-valued, but <paramref name="values"/>
        /// contains a non-integer element.</para>
        /// <para>-- or --</para>
        /// <para>The attribute is DateTime-valued, but <paramref name="values"/>
        /// contains a non-DateTime element.</para>
        /// <para>-- or --</para>
        /// <para>The attribute is binary, but <paramref name="values"/>
        /// contains a non-binary element.</para>
        /// </exception>
        public static ArsAttribute Create(
            string name, ArsAttributeType type, IList values, ArsAttributeOperation operation)
        {
            switch (type) {
            case ArsAttributeType.String:
                return Create(name, ObjListToArray<string>(values), operation);
            case ArsAttributeType.Boolean:
                return Create(name, ObjListToArray<bool>(values), operation);
            case ArsAttributeType.Integer:
                return Create(name, ObjListToArray<int>(values), operation);
            case ArsAttributeType.LargeInteger:
                return Create(name, ObjListToArray<long>(values), operation);
            case ArsAttributeType.DateTime:
                return Create(name, ObjListToArray<DateTime>(values), operation);
            case ArsAttributeType.OctetString:
                return Create(name, ObjListToArray<byte[]>(values), operation);
            // Any type without a case, Unspecified included, gives a vacant Unspecified attribute,
            // and the values are ignored.
            default:
                return new ArsAttribute(name, ArsAttributeType.Unspecified, operation);
            }
        }
        
        #endregion Factory methods

        #region ArsAttribute members
        
        /// <summary>
        /// Gets the string value of this attribute.
        /// </summary>
        /// <value>
        /// The string value of this attribute. Returns an empty string
        /// for a vacant attribute.
        /// </value>        
        public virtual string StringValue
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Gets the Boolean value of this attribute.
        /// </summary>
        /// <value>
        /// The Boolean value of this attribute. Returns <c>false</c>
        /// for a vacant attribute.
        /// </value>        
        public virtual bool BooleanValue
        {
            get { return false; }
        }
        
        /// <summary>
        /// Gets the integer value of this attribute.
        /// </summary>
        /// <value>
        /// The integer value of this attribute. Returns 0 for a vacant attribute.
        /// </value>        
        public virtual int IntegerValue
        {
            get { return 0; }
        }

        /// <summary>
        /// Gets the large integer value of this attribute.
        /// </summary>
        /// <value>
        /// The large integer value of this attribute. Returns 0 for a vacant attribute.
        /// </value>        
        public virtual long LargeIntegerValue
        {
            get { return 0; }
        }
        
        /// <summary>
        /// Gets the DateTime value of this attribute.
        /// </summary>
        /// <value>
        /// The DateTime value of this attribute. Returns <see cref="DateTime.MinValue"/>
        /// for a vacant attribute.
        /// </value>        
        public virtual DateTime DateTimeValue
        {
            get { return DateTime.MinValue; }
        }
        
        /// <summary>
        /// Gets the binary value of this attribute.
        /// </summary>
        /// <returns>
        /// The binary value of this attribute. Returns an empty array for a vacant attribute.
        /// </returns>
        public virtual byte[] GetOctetStringValue()
        {
            return EmptyArray<byte>.Instance;
        }

        /// <summary>
        /// Gets the GUID value of this attribute.
        /// </summary>
        /// <value>
        /// The GUID value of this attribute. Returns <see cref="Guid.Empty"/> for a
        /// vacant attribute, or if the attribute value is malformed.
        /// </value>
        public Guid GuidValue
        {
            get
            {
                byte[] value = GetOctetStringValue();
                // Only a value of exactly 16 bytes is read as a GUID; any other length, the empty
                // array of a vacant attribute included, gives Guid.Empty. A multi-value attribute
                // is read from its last value.
                return value.Length == 16 ? new Guid(value) : Guid.Empty;
            }
        }

        /// <summary>
        /// Gets the SID value of this attribute.
        /// </summary>
        /// <returns>
        /// The <see cref="SecurityIdentifier"/> value representing the value
        /// of this attribute.
        /// </returns>
        /// <exception cref="InvalidOperationException">
        /// The attribute type is not <see cref="ArsAttributeType.OctetString"/>.
        /// </exception>
        /// <exception cref="SystemException">
        /// The attribute is not a valid SID.
        /// </exception>
        public SecurityIdentifier GetSidValue()
        {
            ArsAttributeType attrType = Type;
            // The type is checked before the bytes are read, so a non-binary attribute fails with
            // InvalidOperationException rather than with a SID parsing error.
            if (attrType != ArsAttributeType.OctetString)
            {
                string msg = string.Format(
                    ErrorStrings.GetSidValueBadType, attrType.ToString());
                throw new InvalidOperationException(msg);
            }

            byte[] value = GetOctetStringValue();
            // A vacant binary attribute passes the type check but hands an empty array to the
            // SecurityIdentifier constructor.
            return new SecurityIdentifier(value, 0);
        }
        
        /// <summary>
        /// Returns a copy of this attribute. As attributes are immutable,
        /// this instance itself is returned.
        /// </summary>
        public virtual ArsAttribute Clone()
        {
            // Returning this relies on every subclass keeping its fields readonly; a mutable
            // subclass would have to override Clone.
            return this;
        }

        #endregion ArsAttribute members

        #region IList implementation

        int IList.Add(object value)
        {
            throw new NotSupportedException();
        }

        void IList.Clear()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Determines if a specified value appears in this collection.
        /// </summary>
        /// <param name="value">
        /// The value in question.
        /// </param>
        /// <returns>
        /// <c>true</c> if the specified value appears in this collection,
        /// <c>false</c> otherwise.
        /// </returns>
        public bool Contains(Object value)
        {
            return IndexOf(value) >= 0;
        }

        /// <summary>
        /// Determines the index (zero-based position) of a specified value in this collection.
        /// </summary>
        /// <param name="value">
        /// The value in question.
        /// </param>
        /// <returns>
        /// The index of the specified value, or -1 if the value is not found in this collection.
        /// </returns>
        public int IndexOf(Object value)
        {
            // Count is read once before the loop. Equals is called on the stored value, so a null
            // value in a string attribute throws here.
            for (int i = Count, j = 0; j < i; j++) {
                // Arrays compare by reference, so for binary attributes a separately built byte
                // array with equal contents is not found.
                if (this[j].Equals(value))
                    return j;
            }
            return -1;
        }

        void IList.Insert(int index, object value)
        {
            throw new NotSupportedException();
        }

        bool IList.IsFixedSize
        {
            get { return true; }
        }

        bool IList.IsReadOnly
        {
            get { return true; }
        }

        /// <summary>
        /// Returns the value at a specified index.
        /// </summary>
        /// <value>
        /// The value at the specified zero-based index.
        /// </value>
        public virtual Object this[int index]
        {
            // The vacant attribute indexes an empty array, so any index throws
            // IndexOutOfRangeException, and subclasses fall through to this for indexes other than
            // 0.
            get { return EmptyArray<Object>.Instance[index]; }
            set { throw new NotSupportedException(); }
        }

        void IList.Remove(object value)
        {
            throw new NotSupportedException();
        }

        void IList.RemoveAt(int index)
        {
            throw new NotSupportedException();
        }

        #endregion IList

        #region ICollection members

        /// <summary>
        /// Copies the elements of this collection to a specified array.
        /// </summary>
        /// <param name="array">
        /// The destination array where the elements are copied to.
        /// </param>
        /// <param name="index">
        /// The zero-based index in <paramref name="array"/> at which copying begins.
        /// </param>
        public void CopyTo(Array array, int index)
        {
            for (int i = Count, j = 0; j < i; j++)
                array.SetValue(this[j], index + j);
        }

        /// <summary>
        /// Returns the number of elements in this collection.
        /// </summary>
        /// <returns>
        /// The number of elements in this collection.
        /// </returns>
        public virtual int Count
        {
            get { return 0; }
        }

        /// <summary>
        /// Reported as synchronized because instances are never changed after construction.
        /// </summary>
        bool ICollection.IsSynchronized
        {
            get { return true; }
        }

        object ICollection.SyncRoot
        {
            get { return this; }
        }

        /// <summary>
        /// Returns an enumerator for this collection.
        /// </summary>
        /// <returns>
        /// An enumerator for this collection.
        /// </returns>
        public virtual IEnumerator GetEnumerator()
        {
            return EmptyArray<object>.Instance.GetEnumerator();
        }

        #endregion ICollection members
    }

    #region ArsAttribute implementing classes

    class ArsStringAttribute : ArsAttribute
    {
        private readonly string _value;

        public ArsStringAttribute(string name, string value, ArsAttributeOperation operation)
            : base(name, ArsAttributeType.String, operation)
        {
            _value = value;
        }

        public override string StringValue
        {
            get { return _value; }
        }

        public override int Count
        {
            get { return 1; }
        }

        public override object this[int index]
        {
            get
            {
                // Index 0 is the only valid position; other indexes defer to the base, which
                // throws.
                return index == 0 ? _value : base[index];
            }
        }

        public override IEnumerator GetEnumerator()
        {
            return new SingleObjectEnumerator(_value);
        }
    }

    class ArsBooleanAttribute : ArsAttribute
    {
        private readonly bool _value;

        public ArsBooleanAttribute(
            string name, bool value, ArsAttributeOperation operation)
            : base(name, ArsAttributeType.Boolean, operation)
        {
            _value = value;
        }

        public override bool BooleanValue
        {
            get { return _value; }
        }

        public override int Count
        {
            get { return 1; }
        }

        public override object this[int index]
        {
            get
            {
                return index == 0 ? _value : base[index];
            }
        }

        public override IEnumerator GetEnumerator()
        {
            return new SingleObjectEnumerator(_value);
        }
    }

    class ArsIntegerAttribute : ArsAttribute
    {
        private readonly int _value;

        public ArsIntegerAttribute(string name, int value, ArsAttributeOperation operation)
            : base(name, ArsAttributeType.Integer, operation)
        {
            _value = value;
        }

        public override int IntegerValue
        {
            get { return _value; }
        }

        public override int Count
        {
            get { return 1; }
        }

        public override object this[int index]
        {
            get
            {
                return index == 0 ? _value : base[index];
            }
        }

        public override IEnumerator GetEnumerator()
        {
            return new SingleObjectEnumerator(_value);
        }
    }

    class ArsLargeIntegerAttribute : ArsAttribute
    {
        private readonly long _value;

        public ArsLargeIntegerAttribute(string name, long value, ArsAttributeOperation operation)
            : base(name, ArsAttributeType.LargeInteger, operation)
        {
            _value = value;
        }

        public override long LargeIntegerValue
        {
            get { return _value; }
        }

        public override int Count
        {
            get { return 1; }
        }

        public override object this[int index]
        {
            get
            {
                return index == 0 ? _value : base[index];
            }
        }

        public override IEnumerator GetEnumerator()
        {
            return new SingleObjectEnumerator(_value);
        }
    }

    class ArsDateTimeAttribute : ArsAttribute
    {
        private readonly DateTime _value;

        public ArsDateTimeAttribute(string name, DateTime value, ArsAttributeOperation operation)
            : base(name, ArsAttributeType.DateTime, operation)
        {
            _value = value;
        }

        public override DateTime DateTimeValue
        {
            get { return _value; }
        }

        public override int Count
        {
            get { return 1; }
        }

        public override object this[int index]
        {
            get
            {
                return index == 0 ? _value : base[index];
            }
        }

        public override IEnumerator GetEnumerator()
        {
            return new SingleObjectEnumerator(_value);
        }
    }

    class ArsOctetStringAttribute : ArsAttribute
    {
        private readonly byte[] _value;

        public ArsOctetStringAttribute(string name, byte[] value, ArsAttributeOperation operation)
            : base(name, ArsAttributeType.OctetString, operation)
        {
            _value = value;
        }

        public override byte[] GetOctetStringValue()
        {
            return _value;
        }

        public override int Count
        {
            get { return 1; }
        }

        public override object this[int index]
        {
            get
            {
                return index == 0 ? _value : base[index];
            }
        }

        public override IEnumerator GetEnumerator()
        {
            return new SingleObjectEnumerator(_value);
        }
    }

    class ArsMVStringAttribute : ArsAttribute
    {
        private readonly string[] _values;

        public ArsMVStringAttribute(string name, string[] values, ArsAttributeOperation operation)
            : base(name, ArsAttributeType.String, operation)
        {
            _values = values;
        }

        public override string StringValue
        {
            // Single-value accessors on a multi-value attribute return the last value; the
            // factories only build this class from two or more values, so the array is never
            // empty.
            get { return _values[_values.Length - 1]; }
        }

        public override int Count
        {
            get { return _values.Length; }
        }

        public override object this[int index]
        {
            get
            {
                return _values[index];
            }
        }

        public override IEnumerator GetEnumerator()
        {
            return _values.GetEnumerator();
        }
    }

    class ArsMVBooleanAttribute : ArsAttribute
    {
        private readonly bool[] _values;

        public ArsMVBooleanAttribute(string name, bool[] values, ArsAttributeOperation operation)
            : base(name, ArsAttributeType.Boolean, operation)
        {
            _values = values;
        }

        public override bool BooleanValue
        {
            get { return _values[_values.Length - 1]; }
        }

        public override int Count
        {
            get { return _values.Length; }
        }

        public override object this[int index]
        {
            get
            {
                return _values[index];
            }
        }

        public override IEnumerator GetEnumerator()
        {
            return _values.GetEnumerator();
        }
    }

    class ArsMVIntegerAttribute : ArsAttribute
    {
        private readonly int[] _values;

        public ArsMVIntegerAttribute(string name, int[] values, ArsAttributeOperation operation)
            : base(name, ArsAttributeType.Integer, operation)
        {
            _values = values;
        }

        public override int IntegerValue
        {
            get { return _values[_values.Length - 1]; }
        }

        public override int Count
        {
            get { return _values.Length; }
        }

        public override object this[int index]
        {
            get
            {
                return _values[index];
            }
        }

        public override IEnumerator GetEnumerator()
        {
            return _values.GetEnumerator();
        }
    }

    class ArsMVLargeIntegerAttribute : ArsAttribute
    {
        private readonly long[] _values;

        public ArsMVLargeIntegerAttribute(string name, long[] values, ArsAttributeOperation operation)
            : base(name, ArsAttributeType.LargeInteger, operation)
        {
            _values = values;
        }

        public override long LargeIntegerValue
        {
            get { return _values[_values.Length - 1]; }
        }

        public override int Count
        {
            get { return _values.Length; }
        }

        public override object this[int index]
        {
            get
            {
                return _values[index];
            }
        }

        public override IEnumerator GetEnumerator()
        {
            return _values.GetEnumerator();
        }
    }

    class ArsMVDateTimeAttribute : ArsAttribute
    {
        private readonly DateTime[] _values;

        public ArsMVDateTimeAttribute(string name, DateTime[] values, ArsAttributeOperation operation)
            : base(name, ArsAttributeType.DateTime, operation)
        {
            _values = values;
        }

        public override DateTime DateTimeValue
        {
            get { return _values[_values.Length - 1]; }
        }

        public override int Count
        {
            get { return _values.Length; }
        }

        public override object this[int index]
        {
            get
            {
                return _values[index];
            }
        }

        public override IEnumerator GetEnumerator()
        {
            return _values.GetEnumerator();
        }
    }

    class ArsMVOctetStringAttribute : ArsAttribute
    {
        private readonly byte[][] _values;

        public ArsMVOctetStringAttribute(string name, byte[][] values, ArsAttributeOperation operation)
            : base(name, ArsAttributeType.OctetString, operation)
        {
            _values = values;
        }

        public override byte[] GetOctetStringValue()
        {
            return _values[_values.Length - 1];
        }

        public override int Count
        {
            get { return _values.Length; }
        }

        public override object this[int index]
        {
            get
            {
                return _values[index];
            }
        }

        public override IEnumerator GetEnumerator()
        {
            return _values.GetEnumerator();
        }
    }

    class SingleObjectEnumerator : IEnumerator
    {
        private object _value;
        private int _position = 0;

        public SingleObjectEnumerator(object value)
        {
            _value = value;
        }

        public object Current
        {
            // Current is the value only while the position is 1; before MoveNext and after the end
            // it is null rather than throwing.
            get { return _position == 1 ? _value : null; }
        }

        public bool MoveNext()
        {
            // Position stops at 2, so repeated MoveNext calls after the end keep returning false
            // without the counter overflowing.
            if (_position > 1)
                return false;
            _position++;
            // The first call moves to 1 and returns true; the second moves to 2 and returns false.
            return _position == 1;
        }

        public void Reset()
        {
            _position = 0;
        }
    }

    #endregion ArsAttribute implementing classes
}
