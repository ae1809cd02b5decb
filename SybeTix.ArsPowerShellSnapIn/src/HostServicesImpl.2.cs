/*
 * Adapts IHostServices to a cmdlet's ICommandRuntime, so that business logic can write output,
 * warnings and errors and ask for confirmation without depending on the cmdlet class. Each error
 * is wrapped in an ErrorRecord with category NotSpecified and the target object. The caller's
 * message goes into ErrorDetails, which PowerShell displays in place of the exception's own
 * message.
 */
using System;
using System.Management.Automation;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;

namespace SybeTix.ArsPowerShellSnapIn
{
    public class HostServicesImpl : IHostServices
    {
        private readonly ICommandRuntime runtime;

        public HostServicesImpl(ICommandRuntime runtime)
        {
            if (runtime == null)
            {
                throw new ArgumentNullException("runtime");
            }

            this.runtime = runtime;
        }

        #region IHostServices Members

        public void ThrowTerminatingError(Exception exception, string message, object targetObject)
        {
            ErrorRecord record = new ErrorRecord(exception, null, ErrorCategory.NotSpecified, targetObject);
            record.ErrorDetails = new ErrorDetails(message);
            // ICommandRuntime.ThrowTerminatingError throws, so control does not return to the
            // caller and the command stops.
            runtime.ThrowTerminatingError(record);
        }

        public void WriteObject(object output)
        {
            runtime.WriteObject(output);
        }

        public void WriteWarning(string warning)
        {
            runtime.WriteWarning(warning);
        }

        public void WriteError(Exception exception, string message, object targetObject)
        {
            ErrorRecord record = new ErrorRecord(exception, null, ErrorCategory.NotSpecified, targetObject);
            record.ErrorDetails = new ErrorDetails(message);
            runtime.WriteError(record);
        }

        public bool ShouldProcess(string warning)
        {
            // The one text serves as both the -WhatIf description and the -Confirm prompt, under
            // the caption taken from StringTable.
            return runtime.ShouldProcess(warning, warning, StringTable.ShouldProcessCaption);
        }

        public bool ShouldProcess(string target, string action)
        {
            return runtime.ShouldProcess(target, action);
        }

        public bool ShouldProcess(string verboseDescription, string verboseWarning, string caption)
        {
            return runtime.ShouldProcess(verboseDescription,
                                         verboseWarning,
                                         caption);
        }

        #endregion
    }
}
