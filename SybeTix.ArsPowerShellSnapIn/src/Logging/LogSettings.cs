/*
 * Names the session variable and registry location that LogManager reads, plus the log path, which
 * may be a file or a folder.
 */
namespace SybeTix.ArsPowerShellSnapIn.Logging
{
	public class LogSettings
	{
		public const string VariableName = "MELLEZOLogSettings";
		public const string RegistryKey = @"HKEY_LOCAL_MACHINE\Software\Torlanix\ActiveRoles Management Shell For Active Directory";
		public const string DebugValue = "Debug";
		public const string LogPathValue = "LogPath";
		
		public string Path;
	}

} //namespace SybeTix.ArsPowerShellSnapIn.Logging
