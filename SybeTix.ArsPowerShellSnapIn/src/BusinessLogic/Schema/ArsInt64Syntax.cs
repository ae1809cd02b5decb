/*
 * Turns 64-bit integer attribute values into a long, whether they arrive as ADSI IADsLargeInteger
 * COM objects or as boxed longs. When the type checker lists the attribute name as a date or a
 * negative time span, LargeIntegerUtility converts the long into a DateTime or a TimeSpan.
 * Serialization writes the long in the invariant culture, and deserialization is left to
 * LargeIntegerUtility.
 */
using System;
using Interop.ActiveDs;
using System.Globalization;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Schema
{
    public class ArsInt64Syntax : ArsAttributeSyntax
    {
        private readonly IAttributeTypeChecker _typeChecker;

        public ArsInt64Syntax(IAttributeTypeChecker typeChecker, string name)
            : base(name)
        {
            if(typeChecker == null)
                throw new ArgumentNullException("typeChecker");

            _typeChecker = typeChecker;
        }

        protected override object ConvertValueToUserFriendlyForm(string attributeName, object value)
        {
            if(value == null)
                return null;

            IADsLargeInteger integer = value as IADsLargeInteger;
            long intValue = 0;
            
            if (integer != null)
            {
                intValue = LargeIntegerUtility.GetInt64FromIADsLargeInteger(integer);
            }
            else
            {
                try
                {                   
                    // Unboxing needs an exact boxed long; a boxed int or any other type lands in
                    // the catch and is returned as given.
                    intValue = (long)value;
                }
                catch (InvalidCastException)
                {
                    return value;
                }
            }
            
            // A null name skips both checker lookups and returns the raw long.
            if(attributeName == null)
                return intValue;

            // The date list is checked first, so a name that appears in both lists becomes a
            // DateTime.
            if (_typeChecker.IsDateTime(attributeName))
            {
                return LargeIntegerUtility.GetDateTimeFromInt64(intValue);
            }
            else if (_typeChecker.IsNegativeTimestamp(attributeName))
            {
                return LargeIntegerUtility.GetTimeSpanFromInt64(intValue, true);
            }

            return intValue;
        }

        protected override string SerializeValue (object value)
        {
            if(value == null)
                return null;

            return ((long)ToUserFriendlyForm(null, value)).ToString(CultureInfo.InvariantCulture);
        }

        protected override object DeserializeValue(string value)
        {
            return LargeIntegerUtility.Deserialize(value);
        }
    }
}
