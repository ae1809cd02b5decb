using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace SybeTix.Tests
{
    /// <summary>
    /// The Windows rules the jobs rest on, through the module with the stand-ins underneath: a SID as text and as the
    /// directory's bytes, and a setting kept in the registry from one pwsh process to the next. (The security descriptor's
    /// round trip is the permission cmdlets' path, in ObjectCmdletTests.)
    /// </summary>
    public class WindowsStandInTests
    {
        [Fact]
        public void UserFoundByTheTextOfItsSidHasTheSidMadeFromItsBytes()
        {
            // John Doe's objectSid in the seed: the domain's SID and RID 1103.
            const string sid = "S-1-5-21-1004336348-1177238915-682003330-1103";
            using var host = new ModuleHost();
            host.Run("Connect-MELLEZOService -Service localhost | Out-Null");

            var user = host.Run($"Get-MELLEZOUser '{sid}'").Single();
            Assert.Equal("CN=John Doe,OU=Sales,DC=sybetix,DC=test", user.Properties["DN"].Value);
            Assert.Equal(sid, user.Properties["Sid"].Value.ToString());
        }

        [Fact]
        public void ProgressPolicySetInOnePwshProcessIsReadInTheNext()
        {
            int old = int.Parse(Pwsh("$old = (Get-MELLEZOProgressPolicy).Threshold; Set-MELLEZOProgressPolicy -ProgressThreshold ($old + 1) | Out-Null; $old"));
            string read = Pwsh($"(Get-MELLEZOProgressPolicy).Threshold; Set-MELLEZOProgressPolicy -ProgressThreshold {old} | Out-Null");
            Assert.Equal((old + 1).ToString(), read);
        }

        /// <summary>Runs a script in a pwsh process of its own with the built module imported; returns what it writes.</summary>
        private static string Pwsh(string script)
        {
            // CI installs pwsh into the repository's .tools folder (.ci/run).
            string root = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "Security.sln")))
                root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar)) ?? throw new InvalidOperationException("No Security.sln above " + AppContext.BaseDirectory);
            var start = new ProcessStartInfo(Path.Combine(root, ".tools", "pwsh")) { RedirectStandardOutput = true, RedirectStandardError = true };
            foreach (string argument in new[] { "-NoProfile", "-NonInteractive", "-Command",
                $"$ErrorActionPreference = 'Stop'; Import-Module '{ModuleHost.ModulePath}' -WarningAction SilentlyContinue; {script}" })
                start.ArgumentList.Add(argument);
            using var process = Process.Start(start);
            var error = process.StandardError.ReadToEndAsync();
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            Assert.True(process.ExitCode == 0, error.Result);
            return output.Trim();
        }
    }
}
