using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using Xunit;

// The tests share one in-process directory stand-in and one registry file: they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SybeTix.Tests
{
    /// <summary>
    /// PowerShell hosted in the test process, with the module imported as the README's start imports it.
    /// </summary>
    public sealed class ModuleHost : IDisposable
    {
        public const string ModuleName = "SybeTix.ArsPowerShellSnapIn";

        public static string ModulePath => Path.Combine(AppContext.BaseDirectory, ModuleName + ".dll");

        private readonly Runspace runspace;

        public ModuleHost()
        {
            var state = InitialSessionState.CreateDefault2();
            state.ImportPSModule(new[] { ModulePath });
            this.runspace = RunspaceFactory.CreateRunspace(state);
            this.runspace.Open();
        }

        /// <summary>Runs a line as a user types it; throws with PowerShell's own message when it writes an error.</summary>
        public Collection<PSObject> Run(string script)
        {
            using var shell = PowerShell.Create();
            shell.Runspace = this.runspace;
            var result = shell.AddScript(script).Invoke();
            if (shell.HadErrors)
            {
                throw new InvalidOperationException(string.Join(Environment.NewLine, shell.Streams.Error.Select(e => e.ToString())));
            }
            return result;
        }

        public void Dispose() => this.runspace.Dispose();
    }
}
