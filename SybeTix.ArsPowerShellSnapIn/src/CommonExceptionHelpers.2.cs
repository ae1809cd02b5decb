/*
 * Static guard and throw helpers for argument checks and messages. The Check methods throw only
 * when their input fails. The ThrowOn and ThrowExactly methods throw on every call, so code after
 * a call to one of them never runs.
 */
namespace SybeTix.ArsPowerShellSnapIn
{
    using System;
    using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
    using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

    internal class CommonExceptionHelpers
    {
        public static void CheckArgForNullOrEmpty(string paramName, string value)
        {
            // An empty string also raises ArgumentNullException, which carries only the parameter
            // name.
            if (string.IsNullOrEmpty(value))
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

        public static string GetErrorIDForSearch(string dn)
        {
            return string.Format("Can't process search result. LegacyObject: {0}", dn);
        }

        public static void ThrowOnInvalidIdentity(string identity)
        {
            // Puts the unresolved identity text into the message that ErrorMessage builds.
            throw new ObjectNotFoundException(ErrorMessage.CannotResolveObjectForIdentity(identity));
        }

        public static void ThrowOnInvalidParamValue(string paramName, object paramValue)
        {
            throw new ArgumentException(string.Format("Invalid value of {0} parameter: {1}", paramName, paramValue));
        }

        public static void ThrowOnInvalidEnumValue(string paramName, int value)
        {
            // Example: paramName Scope with value 7 gives the message Invalid enumeration value:
            // 7, with ParamName set to Scope.
            throw new ArgumentOutOfRangeException(
                paramName,
                string.Format("Invalid enumeration value: {0}", value));
        }

        public static void CheckName(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                // A null or empty name raises ApplicationException here, not an ArgumentException
                // as in the other checks.
                throw new ApplicationException(
                    "AttributeName for the object to be created wasn't specified. Use -AttributeName or -ObjectAttributes parameters to specify the object name.");
            }
        }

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
