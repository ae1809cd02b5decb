using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Security;
using System.Text;
using System.Text.RegularExpressions;

namespace SybeTix.ArsPowerShellSnapIn.Utility
{
    /// <summary>
    /// Conversions between directory attribute values and their forms: single value against value list,
    /// generalized time, hex text and the quoted hex of LDAP filters. Callable as extension methods too.
    /// </summary>
    public static partial class QConvert
    {
        // Inside this namespace x.ToArray() binds to this method before LINQ's: the class calls Enumerable.ToArray by name.
        /// <summary>
        /// The values of an attribute as an array: null stays null, an object[] is returned as it is, another
        /// collection gives its elements, a single value (a string or a byte[] too) gives an array of one.
        /// </summary>
        public static object[] ToArray(this object value)
        {
            if (value == null)
                return null;
            if (value is object[] array)
                return array;
            if (value is string || value is byte[] || !(value is IEnumerable))
                return new[] { value };
            return Enumerable.ToArray(((IEnumerable)value).Cast<object>());
        }

        /// <summary>As ToArray, each value as text; null gives an empty array.</summary>
        public static string[] ToStringArray(this object value)
        {
            object[] values = ToArray(value) ?? new object[0];
            return Enumerable.ToArray(values.Select(v => v == null ? null : Convert.ToString(v, CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// The values of an attribute as one object: null for none, the value itself for one, an object[]
        /// for more.
        /// </summary>
        public static object ToObject(this ICollection values)
        {
            if (values == null || values.Count == 0)
                return null;
            object[] array = Enumerable.ToArray(values.Cast<object>());
            return array.Length == 1 ? array[0] : array;
        }

        /// <summary>A time as LDAP generalized time in UTC, "yyyyMMddHHmmss.0Z"; a local time is converted first.</summary>
        public static string ToGeneralizedTimeUTC(this DateTime time)
        {
            if (time.Kind == DateTimeKind.Local)
                time = time.ToUniversalTime();
            return time.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture) + ".0Z";
        }

        private static readonly Regex GeneralizedTime = new Regex(
            @"^(?<date>\d{14}|\d{12})([.,](?<frac>\d+))?(?<zone>Z|[+-]\d{4})?$");

        /// <summary>
        /// A generalized time ("20240131235959.0Z", with or without fraction, Z or an offset) or a UTC time
        /// ("240131235959Z") as a UTC DateTime; text without a zone counts as UTC.
        /// </summary>
        public static DateTime FromGeneralizedTime(string value)
        {
            Match match = GeneralizedTime.Match(value.Trim());
            if (!match.Success)
                throw new FormatException("Not a generalized time: " + value);
            string date = match.Groups["date"].Value;
            string format = date.Length == 14 ? "yyyyMMddHHmmss" : "yyMMddHHmmss";
            DateTime time = DateTime.ParseExact(date, format, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);
            if (match.Groups["frac"].Success)
                time = time.AddTicks((long)(double.Parse("0." + match.Groups["frac"].Value, CultureInfo.InvariantCulture) * TimeSpan.TicksPerSecond));
            string zone = match.Groups["zone"].Value;
            if (zone.Length == 5)
            {
                var offset = new TimeSpan(int.Parse(zone.Substring(1, 2), CultureInfo.InvariantCulture), int.Parse(zone.Substring(3, 2), CultureInfo.InvariantCulture), 0);
                time = zone[0] == '+' ? time - offset : time + offset;
            }
            return time;
        }

        /// <summary>Bytes as hex text, two lower-case digits a byte, e.g. "0a1b".</summary>
        public static string ToHexString(this byte[] bytes)
        {
            var text = new StringBuilder(bytes.Length * 2);
            foreach (byte b in bytes)
                text.Append(b.ToString("x2", CultureInfo.InvariantCulture));
            return text.ToString();
        }

        /// <summary>Hex text (two digits a byte, either case) as bytes.</summary>
        public static byte[] FromHexString(this string hex)
        {
            var bytes = new byte[hex.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
                bytes[i] = byte.Parse(hex.Substring(2 * i, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            return bytes;
        }

        /// <summary>Bytes as an LDAP filter value, each byte escaped: "\0a\1b".</summary>
        public static string ToQuotedHexString(byte[] bytes)
        {
            var text = new StringBuilder(bytes.Length * 3);
            foreach (byte b in bytes)
                text.Append('\\').Append(b.ToString("x2", CultureInfo.InvariantCulture));
            return text.ToString();
        }

        /// <summary>A GUID's binary form (Guid.ToByteArray order) as an LDAP filter value.</summary>
        public static string GuidToQuotedHexString(Guid guid)
        {
            return ToQuotedHexString(guid.ToByteArray());
        }

        /// <summary>The text of a secure string; null stays null.</summary>
        public static string ToPlainString(this SecureString value)
        {
            return value == null ? null : new NetworkCredential(string.Empty, value).Password;
        }
    }
}
