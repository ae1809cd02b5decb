/*
 * Wraps the Guid constructors so that bad input yields false instead of an exception; only
 * ArgumentException, including its subclasses, and FormatException are caught, and any other
 * exception propagates.
 */
using System;
using SybeTix.ArsPowerShellSnapIn.Data;

namespace SybeTix.ArsPowerShellSnapIn
{
    // Guid utility routines.
    public class GuidUtility
    {
        #region Utility Public Static Methods

        /// <summary>
        /// Null input raises ArgumentNullException and malformed text raises FormatException; both
        /// return false and leave result as Guid.Empty.
        /// </summary>
        public static bool TryParse(string input, out Guid result)
        {
            result = Guid.Empty;

            try
            {
                result = new Guid(input);
                return true;
            }
            catch (ArgumentException)
            {
            }
            catch (FormatException)
            {
            }

            return false;
        }

        /// <summary>
        /// An array that is null or not exactly 16 bytes long raises ArgumentException, so the
        /// result is false and Guid.Empty.
        /// </summary>
        public static bool TryCreate(byte[] input, out Guid result)
        {
            result = Guid.Empty;

            try
            {
                result = new Guid(input);
                return true;
            }
            catch (ArgumentException)
            {
            }
            catch (FormatException)
            {
            }

            return false;
        }

        /// <summary>
        /// Same check as TryParse with the parsed value thrown away.
        /// </summary>
        public static bool IsValidGuid(string input)
        {
            try
            {
                new Guid(input);
                return true;
            }
            catch (ArgumentException)
            {
            }
            catch (FormatException)
            {
            }

            return false;
        }
        #endregion

    }
}
