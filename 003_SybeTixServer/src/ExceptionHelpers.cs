namespace SybeTixServer
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    internal static class ExceptionHelpers
    {
        /// <summary>
        /// The parameter name passed in is the one reported in the exception.
        /// </summary>
        public static void ThrowIfNull(object value, string name)
        {
            if (value == null) {
                throw new ArgumentNullException(name);
            }
        }

        /// <summary>
        /// This overload always reports the parameter name "value", whatever the caller's argument
        /// is named.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
        public static void ThrowIfNull(object value)
        {
            if (value == null) {
                throw new ArgumentNullException("value");
            }
        }
    }
}
