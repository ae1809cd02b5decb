/*
 * Converts date-time attribute values between stored form, display form and text. Display shifts a
 * DateTime to local time, and serialization writes it in the invariant culture's general format.
 * Deserialization parses with that same culture, so text written here can be read back here.
 * Values that are not a DateTime are returned, or turned into text, unchanged.
 */
using System;
using System.Globalization;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Schema
{
    public class ArsDateTimeSyntax : ArsAttributeSyntax
    {
        public ArsDateTimeSyntax(string name)
            : base(name)
        {
        }

        protected override object ConvertValueToUserFriendlyForm(string name, object value)
        {
            if (value == null)
            {
                return null;
            }

            try
            {
                // ToLocalTime treats a value of unspecified kind as UTC.
                return ((DateTime)value).ToLocalTime();
            }
            catch (InvalidCastException)
            {
                return value;
            }
        }

        protected override string SerializeValue(object value)
        {
            if (value == null)
            {
                return null;
            }  
            try
            {
                DateTime dateTime = (DateTime)value;
                return dateTime.ToString(CultureInfo.InvariantCulture);
            }
            catch (InvalidCastException)
            {
                return value.ToString();
            }
        }

        protected override object DeserializeValue(string value)
        {
            DateTime result;
            // A parsed value has unspecified kind and whole seconds, since the invariant general
            // format drops fractions; text that does not parse yields null.
            if(DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out result))
                return result;
            
            return null;
        }
    }
}
