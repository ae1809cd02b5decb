/*
 * Argument guards that throw a standard exception when a precondition fails and return normally
 * otherwise; the last helper throws every time it is called.
 */
namespace SybeTixServer
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    internal static class ExceptionHelpers
    {
        public static void ThrowIfNull(object value, string name)
        {
            if (value == null) {
                throw new ArgumentNullException(name);
            }
        }

        /// <summary>
        /// Whatever the caller's argument is called, this overload reports its parameter name as
        /// "value".
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
        public static void ThrowIfNull(object value)
        {
            if (value == null) {
                throw new ArgumentNullException("value");
            }
        }

        /// <summary>
        /// Rejects a null string with ArgumentNullException and an empty one with ArgumentException.
        /// </summary>
        public static void ThrowIfNullOrEmpty(string value)
        {
            if (value == null) {
                throw new ArgumentNullException("value");
            }
            if (value.Length == 0) {
                throw new ArgumentException("The value is empty.", "value");
            }
        }

        /// <summary>
        /// Zero passes; only negative values throw. For example, -1 throws.
        /// </summary>
        public static void ThrowIfNegative(long value)
        {
            if (value < 0) {
                throw new ArgumentOutOfRangeException("value");
            }
        }

        public static void ThrowIfEnumNotDefined(Type enumType, object value)
        {
            // Enum.IsDefined matches only declared members, so a combination such as 3 built from
            // flags 1 and 2 throws unless 3 is declared itself.
            if (!Enum.IsDefined(enumType, value)) {
                throw new ArgumentOutOfRangeException("value");
            }
        }

        /// <summary>
        /// For the changing members of a collection that is read-only.
        /// </summary>
        public static void ThrowReadOnlyCollection()
        {
            throw new NotSupportedException("The collection is read-only.");
        }
    }
}
