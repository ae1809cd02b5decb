/*
 * Adapts a PowerShell ICommandRuntime to IHostServices, so business logic can write output,
 * warnings and errors and ask for confirmation without holding the cmdlet itself. Each method
 * forwards to the runtime passed to the constructor. The two error methods first wrap the
 * exception in an ErrorRecord and attach the caller's message as ErrorDetails.
 */
using System;
using System.Management.Automation;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;

namespace SybeTix.ArsPowerShellSnapIn
{
    public class HostServicesImpl : IHostServices
    {
        private readonly ICommandRuntime _runtime;

        public HostServicesImpl(ICommandRuntime runtime)
        {
            // A null runtime is rejected here, so every forwarding method can use _runtime without
            // checking it.
            if (runtime == null) throw new ArgumentNullException("runtime");
            
            _runtime = runtime;
        }

        #region IHostServices implementation

        public void ThrowTerminatingError(Exception exception, string message, object targetObject)
        {
            // ErrorId is left null and the category is the enum's default value; only the
            // exception, target and message carry information.
            var errorRecord = new ErrorRecord(exception, default(string), default(ErrorCategory), targetObject)
            {
                ErrorDetails = new ErrorDetails(message)
            };
            // The runtime raises the terminating error here, so nothing after this call runs.
            _runtime.ThrowTerminatingError(errorRecord);
        }

        public void WriteObject(object output)
        {
            _runtime.WriteObject(output);
        }

        public void WriteWarning(string warning)
        {
            _runtime.WriteWarning(warning);
        }

        public void WriteError(Exception exception, string message, object targetObject)
        {
            var e = new ErrorRecord(exception, default(string), default(ErrorCategory), targetObject)
            {
                ErrorDetails = new ErrorDetails(message)
            };
            _runtime.WriteError(e);
        }

        public bool ShouldProcess(string target, string action)
        {
            return _runtime.ShouldProcess(target, action);
        }

        #endregion
    }
}
