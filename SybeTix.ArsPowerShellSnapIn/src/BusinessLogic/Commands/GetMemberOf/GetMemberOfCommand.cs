/*
 * Runs one memberOf lookup per pipeline record. The stored command-level parameters are merged
 * with the record and turned into a search configuration and a memberOf configuration, and the
 * sequence returned by the reader is written out. Unlike the managed-objects command, it validates
 * no parameters and catches no exceptions, so failures propagate to the caller after the progress
 * activity has been ended.
 */
using System;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetMemberOf
{
    internal class GetMemberOfCommand : ICommand
    {
        private readonly IDirectorySearchConfigBuilder searchConfigBuilder;
        private readonly IMemberOfConfigBuilder memberOfConfigBuilder;
        private readonly IMemberOfReader memberOfReader;
        private readonly IDirectoryObjectWriter writer;
        private readonly IProgressTracker progressTracker;
        /// <summary>
        /// Null until BeginProcessing stores the command parameters; ProcessRecord throws while it
        /// is unset.
        /// </summary>
        private IParameterCollection commandParameters;

        public GetMemberOfCommand(IDirectorySearchConfigBuilder searchConfigBuilder, IMemberOfConfigBuilder memberOfConfigBuilder, 
            IMemberOfReader memberOfReader, IDirectoryObjectWriter writer, IProgressTracker progressTracker)
        {
            this.searchConfigBuilder = searchConfigBuilder;
            this.progressTracker = progressTracker;
            this.memberOfConfigBuilder = memberOfConfigBuilder;
            this.memberOfReader = memberOfReader;
            this.writer = writer;
        }

        void ICommand.BeginProcessing(IParameterCollection parameters)
        {
            // Only stores the parameters; unlike the managed-objects command, nothing is validated
            // here.
            commandParameters = parameters;
        }

        void ICommand.ProcessRecord(IParameterCollection record)
        {
            if (commandParameters == null)
                throw new InvalidOperationException();

            try
            {
                var searchParams = commandParameters.Merge(record);
                var config = searchConfigBuilder.CreateConfig(searchParams);
                // Both configurations are built before the property-names-only check, so errors
                // from either builder surface even when no search would run.
                var memberOfConfig = memberOfConfigBuilder.Create(searchParams);
                if (config.SearchPreferences.ReturnPropertyNamesOnly)
                {
                    writer.Write(config.Attributes.IncludeAttributes);
                    return;
                }

                if (config.SearchPreferences.ShowProgress)
                    progressTracker.StartProgressTracking(config.SearchPreferences.ProgressThreshold);
                // The activity is begun whether or not progress tracking was started above.
                progressTracker.BeginActivity(config.SearchPreferences.ActivityName, config.SearchPreferences.SizeLimit);
                // The sequence is disposed once writing finishes, and also when the writer throws.
                using (var objects = memberOfReader.Read(config, memberOfConfig))
                    writer.Write(objects, config.SearchPreferences, config.Attributes.IncludeAttributes);
            }
            finally
            {
                // Also reached on the early return, where BeginActivity was never called.
                progressTracker.EndActivity();
            }
        }

        void ICommand.EndProcessing()
        {
        }
    }
}
