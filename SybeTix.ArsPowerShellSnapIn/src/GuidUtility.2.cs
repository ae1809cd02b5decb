/*
 * GUID parsing helpers that return false instead of throwing when the input is not a usable GUID.
 */
namespace SybeTix.ArsPowerShellSnapIn
{
    using System;

    public class GuidUtility
    {
        public static bool TryParse(string input, out Guid result)
        {
            // Set first, so a failed parse leaves result as Guid.Empty.
            result = Guid.Empty;
            // Null input throws ArgumentNullException, caught as an ArgumentException; text such
            // as abc throws FormatException; both give false.
            try
            {
                result = new Guid(input);
                return true;
            }
            catch (ArgumentException)
            { }
            catch (FormatException)
            { }

            return false;
        }

        public static bool TryCreate(byte[] input, out Guid result)
        {
            result = Guid.Empty;
            try
            {
                // The byte constructor needs exactly 16 bytes; any other length throws
                // ArgumentException and gives false.
                result = new Guid(input);
                return true;
            }
            catch (ArgumentException)
            { }
            catch (FormatException)
            { }

            return false;
        }

        public static bool IsValidGuid(string input)
        {
            try
            {
                // The expression new Guid("...") will throw an exception if the input is invalid.
#pragma warning disable 168
                Guid result = new Guid(input);
#pragma warning restore 168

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
    }
}
