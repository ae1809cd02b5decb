/*
 * Records, in a session variable, the pipeline position of the last proxy address cmdlet that
 * registered, and lets a cmdlet ask whether it was that one. RegisterCommand must run before
 * IsLastCommand gives a meaningful answer.
 */
using SybeTix.ArsPowerShellSnapIn.Powershell.Environment;
using System.Management.Automation;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory
{
    class ProxyAddressesTracker : IProxyAddressesTracker
    {
        private readonly ISessionVariables sessionVariables;
        private readonly InvocationInfo invocation;

        public ProxyAddressesTracker(ISessionVariables sessionVariables, InvocationInfo invocation)
        {
            this.sessionVariables = sessionVariables;
            this.invocation = invocation;
        }

        void IProxyAddressesTracker.RegisterCommand()
        {
            sessionVariables.LastProxyAddressCmdlet = invocation.PipelinePosition;
        }

        bool IProxyAddressesTracker.IsLastCommand()
        {
            // Stays true until a cmdlet at another position registers; two cmdlets at the same
            // position cannot be told apart.
            return sessionVariables.LastProxyAddressCmdlet == invocation.PipelinePosition;
        }
    }
}
