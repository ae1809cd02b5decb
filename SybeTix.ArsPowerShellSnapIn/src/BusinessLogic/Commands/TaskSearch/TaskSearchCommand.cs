/*
 * Runs a task search as a pipeline command in phases. BeginProcessing runs the server requirement
 * check, then preprocesses the command-level parameters once and keeps them. ProcessRecord, called
 * per record, preprocesses that record's parameters, merges them with the stored ones, builds a
 * config, runs the searcher and hands the resulting sequence to the writer. ProcessRecord
 * therefore depends on BeginProcessing having run first, and every exception inside it goes to the
 * error handler, while exceptions from BeginProcessing are not caught here.
 */
using System;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.ErrorHandlers;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.TaskSearch
{
    public class TaskSearchCommand : ICommand
    {       
        readonly ITaskSearchConfigBuilder configBuilder;
        readonly ITaskSearcher searcher;
        readonly ITaskSequenceWriter writer;
        readonly IRequirementsValidator requires;
        readonly IErrorHandler errorHandler;

        IParameterCollection commandParameters;

        public TaskSearchCommand(
            IRequirementsValidator requires,
            ITaskSearchConfigBuilder configBuilder,
            ITaskSearcher searcher, 
            ITaskSequenceWriter writer, 
            IErrorHandler errorHandler
            )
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
                // Guards against ProcessRecord before BeginProcessing; the exception is caught
                // below and routed to the error handler like any other error.
                if (commandParameters == null)
                    throw new InvalidOperationException();

                var recordPreProcessed = configBuilder.PreProcessParameters(record);
                // The record's parameters are merged into the stored command-level ones; which
                // side wins on a duplicate id is decided by Merge.
                var allArguments =  commandParameters.Merge(recordPreProcessed);

                var config = configBuilder.CreateConfig(allArguments);
                var tasks = searcher.Execute(config);
                // The filtering and limiting wrappers are iterators, so their work runs while the
                // writer enumerates, still inside this try block.
                writer.Write(tasks);
            }
            catch (Exception exception)
            {
                errorHandler.HandleException(exception);
            }
        }

        void ICommand.EndProcessing()
        {
        }
    }
}
