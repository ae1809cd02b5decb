namespace SybeTixServer
{
    using System.ComponentModel;
    using System.Runtime.InteropServices;
    using System.Text;

    /// <summary>
    /// Provides P/Invoke wrappers for Win32 DNS API functions.
    /// </summary>
    public class DnsUtils
    {
        /// <summary>
        /// Retrieves a NetBIOS or DNS name associated with the
        /// local computer (see <code>COMPUTER_NAME_FORMAT</code>
        /// enumarates the name types that are available).
        /// </summary>
        [DllImport("kernel32.dll", SetLastError=true, CharSet=CharSet.Unicode, EntryPoint="GetComputerNameExW", ExactSpelling=true)]
        public static extern bool GetComputerNameEx(COMPUTER_NAME_FORMAT NameType, StringBuilder computerName, ref int computerNameSize);

        /// <summary>
        /// Retrieves the fully-qualified DNS name that uniquely identifies the
        /// local computer. This name is a combination of DNS host name and DNS
        /// domain name, using the form HostName.DomainName (e.g. example-host.example.microsoft.com).
        /// </summary>
        public static string GetFullDnsName()
        {
            // The first call passes a zero size to learn the required buffer size from the size
            // argument.
            int size = 0;
            StringBuilder result = new StringBuilder();
            GetComputerNameEx(COMPUTER_NAME_FORMAT.ComputerNameDnsFullyQualified, result, ref size);
            // A size still at zero means the call failed for a reason other than the buffer being
            // too small.
            if (size == 0) {
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }
            // The buffer capacity is the size reported by the first call.
            result = new StringBuilder(size);
            // The second call fails if the name no longer fits, for example if it changed between
            // the two calls.
            if (!GetComputerNameEx(COMPUTER_NAME_FORMAT.ComputerNameDnsFullyQualified, result, ref size)) {
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }
            return result.ToString();
        }

        /// <summary></summary>
        public enum COMPUTER_NAME_FORMAT
        {
            /// <summary>
            /// The order must match the Win32 enumeration, because values are passed to the native
            /// call as their integer position.
            /// </summary>
            ComputerNameNetBIOS,
            ComputerNameDnsHostname,
            ComputerNameDnsDomain,
            ComputerNameDnsFullyQualified,
            ComputerNamePhysicalNetBIOS,
            ComputerNamePhysicalDnsHostname,
            ComputerNamePhysicalDnsDomain,
            ComputerNamePhysicalDnsFullyQualified,
            ComputerNameMax
        }
    }
}
