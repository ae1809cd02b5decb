/*
 * SecurityIdentifier helpers that turn the constructor's ArgumentException into a false result.
 */
namespace SybeTix.ArsPowerShellSnapIn
{
    using System.Security.Principal;

    public class SidUtility
    {
        public static bool TryParse(string input, out SecurityIdentifier result)
        {
            result = null;
            // Only ArgumentException and its subclasses, such as ArgumentNullException for null
            // input, are caught; other exception types reach the caller.
            try
            {
                result = new SecurityIdentifier(input);
                return true;
            }
            catch (System.ArgumentException)
            { }

            return false;
        }

        public static bool TryCreate(byte[] input, out SecurityIdentifier result)
        {
            result = null;
            try
            {
                // Offset 0 reads the binary SID from the start of the array.
                result = new SecurityIdentifier(input, 0);
                return true;
            }
            catch (System.ArgumentException)
            { }

            return false;
        }

        public static bool IsValidSid(string input)
        {
            // The same test as TryParse, with the parsed SID thrown away.
            try
            {
                // The expression new SecurityIdentifier("...") will throw an exception if the input is invalid.
#pragma warning disable 168
                SecurityIdentifier result = new SecurityIdentifier(input);
#pragma warning restore 168

                return true;
            }
            catch (System.ArgumentException)
            {
            }

            return false;
        }

    }
}
