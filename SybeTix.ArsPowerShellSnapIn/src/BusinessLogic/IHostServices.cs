/*
 * Host actions a command needs, as on a PowerShell cmdlet: write output, warnings and errors, stop
 * with a terminating error, and ask ShouldProcess through three overloads.
 */
using System;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
    public interface IHostServices
    {
        void ThrowTerminatingError(Exception exception, string message, object targetObject);
        void WriteObject(object sendToPipeline);
        void WriteWarning(string warning);
        void WriteError(Exception exception, string message, object targetObject);
        bool ShouldProcess(string warning);
        bool ShouldProcess(string target, string action);
        bool ShouldProcess(string verboseDescription, string verboseWarning, string caption);
    }
}
