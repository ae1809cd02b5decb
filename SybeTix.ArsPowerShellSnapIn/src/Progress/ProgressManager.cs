/*
 * Stores and reads the progress display policy as two integer values under a per-user registry
 * key. SetProgressPolicy writes only the settings that are non-null. GetProgressPolicy falls back
 * to the defaults (shown, threshold 3) when the key or a value is missing or is not an int.
 */
using Microsoft.Win32;


namespace SybeTix.ArsPowerShellSnapIn.Progress
{
	internal static class ProgressManager
	{
		public static void SetProgressPolicy(bool? showProgress, int? threshold)
		{
			if (showProgress != null)
				Registry.SetValue(RegistryKey, ShowProgressValue, (bool)showProgress ? 1 : 0);

			if (threshold != null)
				Registry.SetValue(RegistryKey, ThresholdValue, (int)threshold > 0 ? (int)threshold : 0);
		}


		public static ProgressPolicy GetProgressPolicy()
		{
			// GetValue returns null rather than the default when the key itself does not exist, so
			// ?? supplies the default again.
			object s = Registry.GetValue(RegistryKey, ShowProgressValue, DefaultShowProgress) ?? DefaultShowProgress;
			object t = Registry.GetValue(RegistryKey, ThresholdValue, DefaultThreshold) ?? DefaultThreshold;

			int showProgress = s is int ? (int)s : DefaultShowProgress;
			int threshold = t is int ? (int)t : DefaultThreshold;

			return new ProgressPolicy { ShowProgress = showProgress > 0, Threshold = threshold };
		}


		private const string RegistryKey = @"HKEY_CURRENT_USER\Software\Torlanix\ActiveRoles Management Shell For Active Directory";
		private const string ShowProgressValue = "ShowProgress";
		private const string ThresholdValue = "ProgressThreshold";
		private const int DefaultShowProgress = 1;
		private const int DefaultThreshold = 3;
	}
}
