/*
 * Runs one action against a management task for each pipeline record. BeginProcessing checks the
 * ActiveRolesServer requirement and stores the command-level parameters. ProcessRecord merges
 * those parameters with the record, builds a validated config, asks the host whether to proceed,
 * executes the action and writes the returned task. BeginProcessing must run before any
 * ProcessRecord call, because every record builds on the stored parameters. Any exception raised
 * while a record is processed goes to the injected error handler, which either writes it as an
 * error or rethrows it.
 */
using System;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.TaskSearch;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.ErrorHandlers;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.ExecuteTaskAction
{
    internal class ExecuteTaskActionCommand : ICommand
    {
        private readonly IRequirementsValidator requires;
        private readonly ITaskActionConfigBuilder configBuilder;
        private readonly ITaskActionRunner runner;
        private readonly ITaskWriter writer;
        private readonly IErrorHandler errorHandler;
        private readonly IHostServices hostServices;

        /// <summary>
        /// Set once in BeginProcessing and reused as the base for every record; it stays null until
        /// BeginProcessing has run.
        /// </summary>
        private IParameterCollection commandParameters;

        public ExecuteTaskActionCommand(
            IRequirementsValidator requires,
            ITaskActionConfigBuilder configBuilder,
            ITaskActionRunner runner,
            ITaskWriter writer,
            IErrorHandler errorHandler,
            IHostServices hostServices)
        {
            this.requires = requires;
            this.configBuilder = configBuilder;
            this.runner = runner;
            this.writer = writer;
            this.errorHandler = errorHandler;
            this.hostServices = hostServices;
        }

        #region ICommand Members

        void ICommand.BeginProcessing(IParameterCollection parameters)
        {
            requires.ActiveRolesServer();

            commandParameters = parameters;
        }

        void ICommand.ProcessRecord(IParameterCollection record)
        {
            try
            {
                // Guards against ProcessRecord being called before BeginProcessing. The
                // InvalidOperationException thrown here goes through the catch below to the error
                // handler, like any other failure.
                if (commandParameters == null)
                {
                    throw new InvalidOperationException();
                }

                // Merging gives each record its own view of the parameters, so values such as the
                // task or reason can come from the pipeline record instead of the command line.
                IParameterCollection currentParameters = commandParameters.Merge(record);
                var config = configBuilder.CreateConfig(currentParameters);
                // When ShouldProcess returns false the record is skipped: nothing is executed and
                // nothing is written.
                if (!hostServices.ShouldProcess(config.TaskID, config.Action))
                {
                    return;
                }

                // The runner returns the task as it is read back after the action, so the object
                // written shows its updated state.
                ITask task = runner.ExecuteAction(config);
                writer.Write(task);
            }
            catch (Exception e)
            {
                errorHandler.HandleException(e);
            }
        }

        void ICommand.EndProcessing()
        {
        }

        #endregion
    }
}
