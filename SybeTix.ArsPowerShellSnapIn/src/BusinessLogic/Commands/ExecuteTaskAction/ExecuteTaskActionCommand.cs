/*
 * Runs an action on a task for each pipeline record. BeginProcessing runs the ActiveRolesServer
 * requirement check and stores the command-level parameters. Each ProcessRecord merges those
 * parameters with the record's values and builds a task action config from them. It then asks the
 * host to confirm the task ID and action, runs the action and writes the resulting task. Any
 * exception from a record goes to the injected error handler, which decides whether the failure
 * stops the pipeline.
 */
using System;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.TaskSearch;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.ErrorHandlers;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.ExecuteTaskAction
{
	internal class ExecuteTaskActionCommand : ICommand
	{
		public ExecuteTaskActionCommand(IRequirementsValidator requires, ITaskActionConfigBuilder configBuilder, ITaskActionRunner runner, ITaskWriter writer, IErrorHandler errorHandler, IHostServices hostServices)
		{
			this.requires = requires;
			this.configBuilder = configBuilder;
			this.runner = runner;
			this.writer = writer;
			this.errorHandler = errorHandler;
			this.hostServices = hostServices;
		}

		void ICommand.BeginProcessing(IParameterCollection parameters)
		{
			requires.ActiveRolesServer();
			commandParameters = parameters;
		}

		void ICommand.ProcessRecord(IParameterCollection record)
		{
			try
			{
				// BeginProcessing must have run first, because the merge needs the stored
				// parameters as its base; if it has not, the record fails through the error
				// handler.
				if (commandParameters == null)
				{
					throw new InvalidOperationException();
				}

				IParameterCollection parameters = commandParameters.Merge(record);

				ITaskActionConfig config = configBuilder.CreateConfig(parameters);

				// When confirmation returns false, the record is skipped quietly: nothing is run,
				// written or reported.
				if (!hostServices.ShouldProcess(config.TaskID, config.Action))
				{
					return;
				}

				var task = runner.ExecuteAction(config);
				writer.Write(task);
			}
			catch (Exception ex)
			{
				errorHandler.HandleException(ex);
			}
		}

		void ICommand.EndProcessing()
		{
		}

		readonly IRequirementsValidator requires;
		readonly ITaskActionConfigBuilder configBuilder;
		readonly ITaskActionRunner runner;
		readonly ITaskWriter writer;
		readonly IErrorHandler errorHandler;
		readonly IHostServices hostServices;
		/// <summary>
		/// Set once by BeginProcessing and read by every later ProcessRecord call; null until then.
		/// </summary>
		IParameterCollection commandParameters;
	}
}
