/*
 * Runs one managed-objects lookup per pipeline record. BeginProcessing validates the command-level
 * parameters and stores them. Each ProcessRecord then validates the record, merges it with the
 * stored parameters, builds the search configuration, resolves the target's DN and hands the
 * enumerated objects to the writer. When only property names are requested, it writes the
 * attribute list and runs no search. Exceptions raised while handling a record are caught and
 * given to the error handler, and the progress activity is ended on every path.
 */
using System;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.ErrorHandlers;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetManagedObjects
{
    internal class GetManagedObjectsCommand : ICommand
    {
        private readonly IDirectorySearchConfigBuilder configBuilder;
        private readonly IManagedObjectEnumerator objectEnumerator;
        private readonly IGetManagedObjectTargetResolver targetResolver;
        private readonly IParametersValidator parametersValidator;
        private readonly IDirectoryObjectWriter writer;
        private readonly IErrorHandler errorHandler;
        private readonly IProgressTracker progressTracker;
        /// <summary>
        /// Set only by BeginProcessing; it stays null until then, which ProcessRecord checks.
        /// </summary>
        private IParameterCollection commandParameters;

        public GetManagedObjectsCommand(
            IDirectorySearchConfigBuilder configBuilder, 
            IManagedObjectEnumerator objectEnumerator, 
            IGetManagedObjectTargetResolver targetResolver, 
            IParametersValidator parametersValidator, 
            IDirectoryObjectWriter writer, 
            IErrorHandler errorHandler, 
            IProgressTracker progressTracker)
        {
            this.configBuilder = configBuilder;
            this.progressTracker = progressTracker;
            this.objectEnumerator = objectEnumerator;
            this.targetResolver = targetResolver;
            this.parametersValidator = parametersValidator;
            this.writer = writer;
            this.errorHandler = errorHandler;
        }

        void ICommand.BeginProcessing(IParameterCollection parameters)
        {
            parametersValidator.Validate(parameters);
            commandParameters = parameters;
        }

        void ICommand.ProcessRecord(IParameterCollection record)
        {
            // BeginProcessing must run first, because without the stored command parameters there
            // is nothing to merge the record with.
            if (commandParameters == null)
                throw new InvalidOperationException();

            try
            {
                // The record is validated on its own because its values arrive per record and were
                // not part of the BeginProcessing check.
                parametersValidator.Validate(record);
                var searchParams = commandParameters.Merge(record);
                var config = configBuilder.CreateConfig(searchParams);
                // This early return skips BeginActivity, but the finally block still calls
                // EndActivity.
                if (config.SearchPreferences.ReturnPropertyNamesOnly)
                {
                    writer.Write(config.Attributes.IncludeAttributes);
                    return;
                }

                // Progress tracking starts only when it is requested, but the activity is begun in
                // every case, using the activity name and size limit from the search preferences.
                if (config.SearchPreferences.ShowProgress)
                    progressTracker.StartProgressTracking(config.SearchPreferences.ProgressThreshold);
                progressTracker.BeginActivity(config.SearchPreferences.ActivityName, config.SearchPreferences.SizeLimit);
                // The target is resolved from the merged parameters. An identity that cannot be
                // resolved throws DirectoryObjectNotFoundException, which lands in the catch
                // below.
                var targetDN = targetResolver.GetTargetDN(searchParams);
                var objects = objectEnumerator.EnumerateObjects(targetDN, searchParams, config);
                writer.Write(objects, config.SearchPreferences, config.Attributes.IncludeAttributes);
            }
            catch (Exception exception)
            {
                // Every exception from validation, configuration, resolution, enumeration or
                // writing is routed here instead of leaving ProcessRecord directly.
                errorHandler.HandleException(exception);
            }
            finally
            {
                // Also runs after the early return and after failures before BeginActivity, so
                // EndActivity can be called without a matching BeginActivity.
                progressTracker.EndActivity();
            }
        }

        void ICommand.EndProcessing()
        {
        }
    }
}
