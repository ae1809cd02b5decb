/*
 * Decides whether and where cmdlet calls are logged and builds the NLog logger for them. Settings
 * come first from a session variable and otherwise from a machine registry key, whose Debug DWORD
 * must be non-zero. GetLogger turns the chosen path into a per-process file name and caches the
 * logger per thread. The Set methods clear that cache so the next call picks up new settings, and
 * GetLogStatus reports both sources and which one is active.
 */
using System;
using System.IO;
using System.Management.Automation;
using System.Text;
using Microsoft.Win32;
using NLog;
using NLog.Config;
using NLog.Layouts;
using NLog.Targets;
using NLog.Targets.Wrappers;

namespace SybeTix.ArsPowerShellSnapIn.Logging
{
	public static class LogManager
	{
		/// <summary>
		/// ThreadStatic: each thread keeps its own cached logger, so clearing it on one thread
		/// leaves other threads' loggers in place.
		/// </summary>
		[ThreadStatic]
		private static Logger _currentLogger;

		private static LogSettings GetLocalSettings(SessionState sessionState)
		{
			// The variable may hold the LogSettings wrapped in a PSObject; any other stored type
			// makes the cast throw InvalidCastException.
			object v = sessionState.PSVariable.GetValue(LogSettings.VariableName, null);
			if (v == null)
			{
				return null;
			}

			if (v is PSObject)
			{
				return (LogSettings)((PSObject)v).BaseObject;
			}
			return (LogSettings)v;
		}

		private static LogSettings GetGlobalSettings()
		{
			object v = Registry.GetValue(LogSettings.RegistryKey, LogSettings.DebugValue, null);
			if (v == null)
			{
				return null;
			}

			// A missing, non-DWORD or zero Debug value all mean global logging is off.
			if (!(v is int))
			{
				return null;
			}

			if ((int)v == 0)
			{
				return null;
			}

			string logDir = Registry.GetValue(LogSettings.RegistryKey, LogSettings.LogPathValue, null) as string;
			if (string.IsNullOrEmpty(logDir))
			{
				//Global registry value not found
				logDir = Path.GetTempPath();
			}

			return new LogSettings { Path = logDir };
		}

		private static LogSettings GetSettings(SessionState sessionState)
		{
			// Session settings win over the registry ones.
			var settings = GetLocalSettings(sessionState) ?? GetGlobalSettings();
			return settings;
		}

		
		public static Logger GetLogger(SessionState sessionState, InvocationInfo invocation)
		{
			LogSettings settings = GetSettings(sessionState);
			if (settings == null)
			{
				return null;
			}

			//Logger for script can already be created
			if (invocation.PipelinePosition > 0 && _currentLogger != null)
			{
				// With a positive pipeline position and a logger already built on this thread,
				// that logger is reused instead of opening a new file.
				return _currentLogger;
			}

			//File name for log to include pid
			string filepath = Path.GetFullPath(settings.Path);
			// For C:\logs\trace.txt this gives dir C:\logs, name trace, ext .txt and file
			// C:\logs\trace.${processid}.txt; a path ending in a separator, such as the temp path
			// of the global default, has an empty name and becomes arsps.${processid}.log in that
			// folder.
			string dir = Path.GetDirectoryName(filepath);
			string name = Path.GetFileNameWithoutExtension(filepath);
			string ext = Path.GetExtension(filepath);
			// A root such as C:\ has no parent directory, so the full path itself serves as the
			// folder.
			if (string.IsNullOrEmpty(dir))
			{
				//only file name
				dir = filepath;
			}
			if(string.IsNullOrEmpty(name))
			{
				//only dir
				name = "arsps";
				ext = ".log";
			}

			// ${processid} is an NLog layout renderer, so each process writes its own file.
			name += ".${processid}" + ext;
			string filename = Path.Combine(dir, name);

			//Create logger
			var fileTarget = new FileTarget
								 {
									 AutoFlush = true,
									 Layout = "[${threadid}][${date:format=HH\\:mm\\:ss\\.fff}] ${message}",
									 FileName = filename,
									 KeepFileOpen = false,
									 ConcurrentWrites = true,
									 CreateDirs = true,
									 Header = "[${threadid}][${date:format=HH\\:mm\\:ss\\.fff}] CMDLET EXECUTION: " + invocation.Line
								 };

			// Trace is the lowest level, so every message from this logger reaches the file; the
			// LogFactory is private to this call and leaves NLog's global configuration untouched.
			var loggingRule = new LoggingRule("*", LogLevel.Trace, fileTarget);
			var config = new LoggingConfiguration();
			config.AddTarget("File",new AsyncTargetWrapper(fileTarget));
			config.LoggingRules.Add(loggingRule);
			var factory = new LogFactory(config);
			_currentLogger = factory.GetLogger("arsps");
			return _currentLogger;
		}

		public static void SetLocalLog(LogSettings settings, SessionState sessionState)
		{
			sessionState.PSVariable.Set(LogSettings.VariableName, settings);
			// Clearing the cache makes the next GetLogger on this thread build a logger for the
			// new settings.
			_currentLogger = null;
		}

		public static void ResetLocalLog(SessionState sessionState)
		{
			sessionState.PSVariable.Set(LogSettings.VariableName, null);
		}

		//HKLM\Software\Torlanix\ActiveRoles Management Shell For Active Directory\

		public static void SetGlobalLog(LogSettings settings)
		{
			Registry.SetValue(LogSettings.RegistryKey, LogSettings.DebugValue, 1, RegistryValueKind.DWord);
			Registry.SetValue(LogSettings.RegistryKey, LogSettings.LogPathValue, settings.Path, RegistryValueKind.String);
			_currentLogger = null;

		}

		public static void ResetGlobalLog()
		{
			// Only Debug is cleared; the LogPath value stays in the registry.
			Registry.SetValue(LogSettings.RegistryKey, LogSettings.DebugValue, 0, RegistryValueKind.DWord);
		}

		internal static object GetLogStatus(SessionState sessionState)
		{
			var result = new StringBuilder();
			var local = GetLocalSettings(sessionState);
			var global = GetGlobalSettings();
			
			result.Append("Local log: ");
			if (local == null)
			{
				result.AppendLine("Disabled");
			}
			else
			{
				result.AppendLine("Enabled");
				result.AppendFormat("Local log path: {0}\n", local.Path);
			}
			result.AppendLine();
	
			result.Append("Global log: ");
			if (global == null)
			{
				result.AppendLine("Disabled");
			}
			else
			{
				result.AppendLine("Enabled");
				result.AppendFormat("Global log path: {0}\n", global.Path);
			}
			// Shows the path actually used, which is the local one when both are set.
			var active = GetSettings(sessionState);
			if (active != null)
			{
				result.AppendLine();
				result.AppendFormat("Active log: {0}\n", active.Path);
			}

			return result.ToString();
		}
	}


} //namespace SybeTix.ArsPowerShellSnapIn.Logging
