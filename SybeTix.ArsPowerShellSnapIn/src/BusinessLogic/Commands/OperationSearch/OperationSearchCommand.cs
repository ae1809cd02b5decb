/*
 * Runs the operation search cmdlet logic. BeginProcessing checks the server requirement and
 * preprocesses the command-level parameters once. ProcessRecord then merges those with each
 * pipeline record's preprocessed parameters, builds a config, runs the search and writes the
 * resulting sequence. Failures while handling a record go to the error handler instead of
 * escaping.
 */
using System;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.ErrorHandlers;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.OperationSearch
{
	public class OperationSearchCommand : ICommand
	{
		private readonly IOperationSearchConfigBuilder configBuilder;
		private readonly IOperationSearcher searcher;
		private readonly IOperationsWriter writer;
		private readonly IRequirementsValidator requires;
		private readonly IErrorHandler errorHandler;
		private IParameterCollection commandParameters;

		public OperationSearchCommand(IRequirementsValidator requires, IOperationSearchConfigBuilder configBuilder,
		                              IOperationSearcher searcher, IOperationsWriter writer, IErrorHandler errorHandler)
		{
			this.configBuilder = configBuilder;
			this.searcher = searcher;
			this.writer = writer;
			this.requires = requires;
			this.errorHandler = errorHandler;
		}

		void ICommand.BeginProcessing(IParameterCollection parameters)
		{
			requires.ActiveRolesServer();
			commandParameters = configBuilder.PreProcessParameters(parameters);
		}

		void ICommand.ProcessRecord(IParameterCollection record)
		{
			try
			{
				// A null here means BeginProcessing has not run. The exception thrown is routed to
				// the error handler like any other failure in this block.
				if (commandParameters == null)
					throw new InvalidOperationException();
				IParameterCollection pipelineParameters = configBuilder.PreProcessParameters(record);
				IParameterCollection mergedParameters = commandParameters.Merge(pipelineParameters);
				var config = configBuilder.CreateConfig(mergedParameters);
				var sequence = searcher.Execute(config);
				writer.Write(sequence);
			}
			catch (Exception e)
			{
				errorHandler.HandleException(e);
			}
		}

		/// <summary>
		/// No work is left for the end; every record is searched and written inside ProcessRecord.
		/// </summary>
		void ICommand.EndProcessing()
		{
		}
	}
}
