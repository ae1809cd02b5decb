/*
 * Wraps the SecurityIdentifier constructors so that invalid input yields false instead of an
 * exception. Only ArgumentException and its subclasses are caught; any other exception propagates
 * to the caller.
 */
using System;
using System.DirectoryServices;
using System.DirectoryServices.Protocols;
using System.Security.Principal;
using SybeTix.ArsPowerShellSnapIn;

namespace SybeTix.ArsPowerShellSnapIn
{
    // Sid utility routines.
    public class SidUtility
    {
        #region Utility Public Static Methods

        /// <summary>
        /// Parses SDDL-form SID text; on failure result stays null and false is returned.
        /// </summary>
        public static bool TryParse(string input, out SecurityIdentifier result)
        {
            result = null;

            try
            {
      #pragma warning disable 168
                result = new SecurityIdentifier(input);
      #pragma warning restore 168
                return true;
            }
            catch (ArgumentException)
            {
            }

            return false;
        }

        /// <summary>
        /// Reads the binary SID starting at offset 0 of the array; a null array or invalid bytes
        /// give false and a null result.
        /// </summary>
        public static bool TryCreate(byte[] input, out SecurityIdentifier result)
        {
            result = null;

            try
            {
      #pragma warning disable 168
                result = new SecurityIdentifier(input, 0);
      #pragma warning restore 168
                return true;
            }
            catch (ArgumentException)
            {
            }

            return false;
        }

        /// <summary>
        /// The local sid exists only so the constructor runs, which is why the unused-variable
        /// warning is switched off around it.
        /// </summary>
        public static bool IsValidSid(string input)
        {
            try
            {
      #pragma warning disable 168
                SecurityIdentifier sid = new SecurityIdentifier(input);
      #pragma warning restore 168
                return true;
            }
            catch (ArgumentException)
            {
            }

            return false;
        }
        #endregion

    }
}
