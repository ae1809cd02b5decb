/*
 * Holds three session variable names as compile-time constants so that every reader and writer
 * uses the same spelling.
 */
using System;

namespace SybeTix.ArsPowerShellSnapIn.Powershell.Environment
{
	internal static class VariableNames
	{		
		public const string OperationID = "QARSLastOperationID";
		public const string OperationStatus = "QARSLastOperationStatus";
		public const string LastProxyAddressCmdlet = "MELLEZOLastProxyAddressCmdlet";
	}
}
