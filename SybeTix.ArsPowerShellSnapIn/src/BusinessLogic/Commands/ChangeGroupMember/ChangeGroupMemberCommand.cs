using System;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.ErrorHandlers;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.ChangeGroupMember {
    /// <summary>
    /// Allows to change group membership of the objects.
    /// </summary>
    internal class ChangeGroupMemberCommand : ICommand {
        private readonly IGroupMembershipConfigBuilder configBuilder;

        private readonly IGroupMembershipActionRunner actionRunner;

        private readonly IErrorHandler errorHandler;

        private IParameterCollection commandParameters;

        /// <summary>
        /// Initializes a new instance of the <see cref="ChangeGroupMemberCommand"/> class.
        /// </summary>
        /// <param name="configBuilder">Group membership configuration builder.</param>
        /// <param name="actionRunner">Group membership action runner.</param>
        /// <param name="errorHandler">Error handler.</param>
        public ChangeGroupMemberCommand(IGroupMembershipConfigBuilder configBuilder, IGroupMembershipActionRunner actionRunner, IErrorHandler errorHandler) {
            this.configBuilder = configBuilder;
            this.actionRunner = actionRunner;
            this.errorHandler = errorHandler;
        }

        /// <summary>
        /// Initializes the command.
        /// </summary>
        /// <param name="parameters">Source parameters.</param>
        public void BeginProcessing(IParameterCollection parameters) {
            // Parameters are pre-processed once here and reused for every record.
            this.commandParameters = this.configBuilder.PreProcessParameters(parameters);
        }

        /// <summary>
        /// Primary parameter processing method.
        /// </summary>
        /// <param name="record">Record.</param>
        public void ProcessRecord(IParameterCollection record) {
            try {
                // ProcessRecord requires BeginProcessing to have run; otherwise the
                // InvalidOperationException goes to the error handler instead of propagating to
                // the caller.
                if (this.commandParameters == null) {
                    throw new InvalidOperationException();
                }
            } catch (Exception ex) {
                // Every exception from the block is passed to the handler and not rethrown.
                this.errorHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Completes command.
        /// </summary>
        public void EndProcessing() {
        }
    }
}
