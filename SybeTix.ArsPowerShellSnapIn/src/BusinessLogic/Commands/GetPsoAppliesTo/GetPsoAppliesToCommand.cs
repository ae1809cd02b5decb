/*
 * Lists the objects a password settings object applies to, across a cmdlet lifecycle.
 * BeginProcessing checks the Windows 2008 AD mode requirement and stores the command-level
 * parameters. Each ProcessRecord merges those with the record's own parameters, builds the search
 * config, resolves the target PSO DN and runs an attribute scope query over its msDS-PSOAppliesTo
 * attribute. ProcessRecord throws InvalidOperationException if BeginProcessing has not run first.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetPsoAppliesTo
{
    using System;
    using Data;
    using DirectoryAccess;
    using GetObject;
    using Parameters;

    internal class GetPsoAppliesToCommand : ICommand
    {
        private readonly IRequirementsValidator requires;
        private readonly IDirectorySearchConfigBuilder searchConfigBuilder;
        private readonly IPsoAppliesToConfigBuilder appliesToConfigBuilder;
        private readonly Directory.IAttributeScopeQuery2 asq;
        private readonly IDirectoryObjectWriter writer;
        private readonly IProgressTracker progressTracker;

        private IParameterCollection commandParameters;

        public GetPsoAppliesToCommand(IRequirementsValidator requires, IDirectorySearchConfigBuilder searchConfigBuilder, IPsoAppliesToConfigBuilder appliesToConfigBuilder,
                                      Directory.IAttributeScopeQuery2 asq, IDirectoryObjectWriter writer, IProgressTracker progressTracker)
        {
            this.requires = requires;
            this.progressTracker = progressTracker;
            this.searchConfigBuilder = searchConfigBuilder;
            this.appliesToConfigBuilder = appliesToConfigBuilder;
            this.asq = asq;
            this.writer = writer;
        }

        void ICommand.BeginProcessing(IParameterCollection parameters)
        {
            requires.Windows2008AdMode();
            commandParameters = parameters;
        }

        void ICommand.ProcessRecord(IParameterCollection record)
        {
            if (commandParameters == null)
            {
                throw new InvalidOperationException();
            }

            try
            {
                var parameters = commandParameters.Merge(record);
                var config = searchConfigBuilder.CreateConfig(parameters);
                var appliesTo = appliesToConfigBuilder.Create(parameters);

                // In this mode only the attribute names are written and no search is made. The
                // finally block still calls EndActivity on this path.
                if (config.SearchPreferences.ReturnPropertyNamesOnly)
                {
                    writer.Write(config.Attributes.IncludeAttributes);
                    return;
                }

                if (config.SearchPreferences.ShowProgress)
                {
                    // Progress tracking starts only when requested, but an activity is begun for
                    // every search, sized by the size limit.
                    progressTracker.StartProgressTracking(config.SearchPreferences.ProgressThreshold);
                }

                progressTracker.BeginActivity(config.SearchPreferences.ActivityName, config.SearchPreferences.SizeLimit);

                Directory.IControl[] controls = { };
                var cache = asq.SearchDirect(config, appliesTo.PsoDN, "msDS-PSOAppliesTo", controls);
                writer.Write(cache, config.SearchPreferences, config.Attributes.IncludeAttributes);
            }
            finally
            {
                // Runs whether the search succeeds or throws.
                progressTracker.EndActivity();
            }
        }

        void ICommand.EndProcessing()
        {
        }
    }
}
