/*
 * Static helpers that check arguments or throw standard exceptions with fixed English messages.
 * The Throw methods raise unconditionally, so a call to one ends the caller's flow by an exception
 * even though they return void.
 */
using System;
using SybeTix.ArsPowerShellSnapIn.Data;

namespace SybeTix.ArsPowerShellSnapIn
{
    internal class CommonExceptionHelpers
    {
        #region Common Parameter Check Methods

        /// <summary>
        /// An empty string counts as missing and also gets ArgumentNullException, not
        /// ArgumentException.
        /// </summary>
        public static void CheckArgForNullOrEmpty(string paramName, string value)
        {
            if ((value == null) || (value.Length == 0))
            {
                throw new ArgumentNullException(paramName);
            }
        }

        public static void CheckArgForNull(string paramName, object value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(paramName);
            }
        }

        #endregion
        /// <summary>
        /// Returns a message text that embeds the DN rather than a short identifier.
        /// </summary>
        public static string GetErrorIDForSearch(string dn)
        {
            return String.Format("Can't process search result. LegacyObject: {0}", dn);
        }

        #region Some Often-Reused Exceptions
        /// <summary>
        /// Always throws ArgumentException; callers that check for null and then call it never
        /// continue with the null object.
        /// </summary>
        public static void ThrowOnInvalidIdentity(string identity)
        {
            throw new ArgumentException(String.Format("Cannot resolve DN for the given identity: '{0}'", identity));
        }

        public static void ThrowOnInvalidParamValue(string paramName, object paramValue)
        {
            throw new ArgumentException(String.Format("Invalid value of {0} parameter: {1}", paramName, paramValue));
        }

        /// <summary>
        /// The int is only printed in the message; nothing here checks it against any enum.
        /// </summary>
        public static void ThrowOnInvalidEnumValue(string paramName, int value)
        {
            throw new ArgumentOutOfRangeException(paramName, String.Format("Invalid enumeration value: {0}", value));
        }

        /// <summary>
        /// A null or empty name throws ApplicationException, whose text points the user at
        /// -AttributeName and -ObjectAttributes.
        /// </summary>
        public static void CheckName(string name)
        {
            if (String.IsNullOrEmpty(name))
            {
                throw new ApplicationException(
                    "AttributeName for the object to be created wasn't specified. Use -AttributeName or -ObjectAttributes parameters to specify the object name.");
            }

        }
        #endregion

        public static void ThrowOnNoParametersSpecified()
        {
            throw new InvalidOperationException("At least one parameter must be specified.");
        }

        public static void ThrowExactlyOneParameterMustBeSpecified()
        {
            throw new InvalidOperationException("Exactly one parameter must be specified.");
        }
    }
}
