/*
 * Reads the local computer's NetBIOS or fully qualified DNS name through the Win32
 * GetComputerNameExW function. Each getter calls it twice, first with an empty buffer and size 0
 * to learn the needed length, then with a buffer of that capacity. A failure becomes a
 * Win32Exception built from the last error code.
 */
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Text;

namespace SybeTixServer
{
	public class DnsUtils
	{
		/// <summary>
		/// Member order matters: the numeric values are passed straight to the native function and
		/// must line up with its name-format enumeration.
		/// </summary>
		public enum COMPUTER_NAME_FORMAT
		{
			ComputerNameNetBIOS,
			ComputerNameDnsHostname,
			ComputerNameDnsDomain,
			ComputerNameDnsFullyQualified,
			ComputerNamePhysicalNetBIOS,
			ComputerNamePhysicalDnsHostname,
			ComputerNamePhysicalDnsDomain,
			ComputerNamePhysicalDnsFullyQualified,
			ComputerNameMax
		};

		[DllImport("kernel32.dll", EntryPoint = "GetComputerNameExW", ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
		public static extern bool GetComputerNameEx(COMPUTER_NAME_FORMAT NameType, StringBuilder computerName, ref int computerNameSize);

		/// <summary>
		/// Get Dns computer name, throws a Win32Exception if there is an error
		/// </summary>
		public static string GetFullDnsName()
		{
			int nameSize = 0;
			StringBuilder ss = new StringBuilder();
			GetComputerNameEx(COMPUTER_NAME_FORMAT.ComputerNameDnsFullyQualified, ss, ref nameSize);
			// The first call is expected to fail but write the needed length into nameSize; if it
			// is still 0, the saved error is thrown instead.
			if (nameSize == 0)
				throw new Win32Exception(Marshal.GetLastWin32Error());

			ss = new StringBuilder(nameSize);
			if (!GetComputerNameEx(COMPUTER_NAME_FORMAT.ComputerNameDnsFullyQualified, ss, ref nameSize))
				throw new Win32Exception(Marshal.GetLastWin32Error());
	
			return ss.ToString();
		}

		/// <summary>
		/// Get NetBIOS computer name, throws a Win32Exception if there is an error
		/// </summary>
		public static string GetComputerNameNetBIOS()
		{
			int nameSize = 0;
			StringBuilder ss = new StringBuilder();

			GetComputerNameEx(COMPUTER_NAME_FORMAT.ComputerNameNetBIOS, ss, ref nameSize);
			// Same sizing step as for the DNS name; only a nonzero length lets the second call go
			// ahead.
			if (nameSize == 0)
				throw new Win32Exception(Marshal.GetLastWin32Error());
			
			ss = new StringBuilder(nameSize);
			if (!GetComputerNameEx(COMPUTER_NAME_FORMAT.ComputerNameNetBIOS, ss, ref nameSize))
				throw new Win32Exception(Marshal.GetLastWin32Error());
	
			return ss.ToString();
		}
	}
}
