using System.Security.Principal;

namespace SybeTix.ArsPowerShellSnapIn.Utility
{
    public static partial class QConvert
    {
        /// <summary>A SID's binary form as an LDAP filter value.</summary>
        public static string SidToQuotedHexString(SecurityIdentifier sid)
        {
            var bytes = new byte[sid.BinaryLength];
            sid.GetBinaryForm(bytes, 0);
            return ToQuotedHexString(bytes);
        }
    }
}
