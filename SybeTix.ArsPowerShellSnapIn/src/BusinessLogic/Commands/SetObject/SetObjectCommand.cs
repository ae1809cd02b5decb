/*
 * Runs the change as a pipeline command. BeginProcessing validates and pre-processes the
 * command-line parameters once. Each ProcessRecord then validates its record, merges the record's
 * pre-processed parameters onto the stored ones, resolves the target object, asks for confirmation
 * and hands the updated object to the writer. BeginProcessing must run before any ProcessRecord,
 * because every merge starts from the stored command parameters.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.SetObject
{
    /// <summary>
    /// Changes one directory object per pipeline record, with the parameters given on the command
    /// line merged with those each record carries.
    /// </summary>
    internal class SetObjectCommand : ICommand
    {
        private readonly IParametersValidator validator;
        private readonly ISetObjectPreProcessor preProcessor;
        private readonly ITargetResolver targetResolver;
        private readonly IObjectUpdater updater;
        private readonly ISetObjectWriter writer;
        private readonly IConfirmationManager confirm;
        /// <summary>
        /// Set only in BeginProcessing; every record's merge starts from this collection.
        /// </summary>
        private IParameterCollection commandParameters;

        public SetObjectCommand(
            IParametersValidator validator,
            ISetObjectPreProcessor preProcessor,
            ITargetResolver targetResolver,
            IObjectUpdater updater,
            ISetObjectWriter writer,
            IConfirmationManager confirm)
        {
            this.validator = validator;
            this.preProcessor = preProcessor;
            this.targetResolver = targetResolver;
            this.updater = updater;
            this.writer = writer;
            this.confirm = confirm;
        }

        void ICommand.BeginProcessing(IParameterCollection parameters)
        {
            validator.Validate(parameters);
            commandParameters = preProcessor.PreProcess(parameters);
        }

        void ICommand.ProcessRecord(IParameterCollection record)
        {
            // Each record is validated on its own, before pre-processing, just as the command-line
            // parameters were.
            validator.Validate(record);
            // The merged result is kept in a local, so each record gets its own combined set for
            // resolving and updating.
            var mergedParameters = commandParameters.Merge(preProcessor.PreProcess(record));

            // The target is resolved from the merged parameters, so a record can name its own
            // object.
            IObjectCache target = targetResolver.GetTarget(mergedParameters);
            // A refusal skips only this record.
            if (!confirm.ConfirmObjectChange(target.Path.DN.ToString()))
            {
                return;
            }

            // The updater returns the cache it changed, and the writer decides what to output for
            // it.
            writer.Write(updater.Update(target, mergedParameters));
        }

        /// <summary>
        /// Nothing is held across records, so there is nothing to finish here.
        /// </summary>
        void ICommand.EndProcessing()
        {
        }
    }
}
