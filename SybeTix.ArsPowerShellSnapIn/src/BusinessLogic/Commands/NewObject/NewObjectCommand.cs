/*
 * Creates one directory object per pipeline record and reports the result to the PowerShell host.
 * NewObjectCommand validates and pre-processes the command-level parameters once in
 * BeginProcessing. For each record it validates and pre-processes the record, merges it onto those
 * stored parameters and asks for confirmation. It then has the builder create the object, applies
 * the merged parameters through the updater and hands the resulting cache to NewObjectWriter. The
 * writer records the operation's ID and status in session variables, then either emits the object
 * or, when the operation is pending, only warns.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.SetObject;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Actions;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;
using SybeTix.ArsPowerShellSnapIn.Powershell.Environment;
using System.DirectoryServices.Protocols;
using SybeTix.ArsPowerShellSnapIn.UI;
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.NewObject
{
    internal class NewObjectCommand : ICommand
    {
        private readonly IParametersValidator validator;
        private readonly ISetObjectPreProcessor preProcessor;
        private readonly INewObjectBuilder objectBuilder;
        private readonly IObjectUpdater updater;
        private readonly INewObjectWriter writer;
        private readonly IConfirmationManager confirm;
        /// <summary>
        /// Pre-processed command-level parameters kept from BeginProcessing; ProcessRecord merges
        /// each record onto them, so BeginProcessing must run first.
        /// </summary>
        private IParameterCollection commandParameters;

        public NewObjectCommand(
            IParametersValidator validator,
            ISetObjectPreProcessor preProcessor,
            INewObjectBuilder objectBuilder,
            IObjectUpdater updater,
            INewObjectWriter writer,
            IConfirmationManager confirm
            )
        {
            this.validator = validator;
            this.preProcessor = preProcessor;
            this.updater = updater;
            this.writer = writer;
            this.confirm = confirm;
            this.objectBuilder = objectBuilder;
        }

        #region ICommand Members

        void ICommand.BeginProcessing(IParameterCollection parameters)
        {
            validator.Validate(parameters);
            commandParameters = preProcessor.PreProcess(parameters);
        }

        void ICommand.ProcessRecord(IParameterCollection record)
        {
            validator.Validate(record);
            var pipeParameters = preProcessor.PreProcess(record);

            var mergedParameters = commandParameters.Merge(pipeParameters);

            // Options come from the merged set, so the class, name and parent DN shown in the
            // confirmation reflect both command-level and pipeline values.
            var createOptions = objectBuilder.GetOptions(mergedParameters);

            // Declining returns before Create, so nothing is written to the directory or to the
            // output for this record.
            if (!confirm.ConfirmObjectCreation(createOptions.ObjectClass, createOptions.Name, createOptions.ParentDN))
            {
                return;
            }

            var newObject = objectBuilder.Create(createOptions);

            var updatedObject = updater.Update(newObject, mergedParameters);

            writer.Write(updatedObject);
        }

        void ICommand.EndProcessing()
        {
        }

        #endregion
    }
    internal sealed class NewObjectWriter : INewObjectWriter
    {
        private readonly IClassFactory classFactory;
        private readonly ISessionVariables sessionVars;
        private readonly IObjectFactory objectFactory;
        private readonly IHostServices hostServices;

        public NewObjectWriter(
            IClassFactory classFactory,
            ISessionVariables sessionVars,
            IObjectFactory objectFactory,
            IHostServices hostServices
            )
        {
            this.classFactory = classFactory;
            this.sessionVars = sessionVars;
            this.objectFactory = objectFactory;
            this.hostServices = hostServices;
        }

        void INewObjectWriter.Write(IObjectCache cache)
        {
            var top = classFactory.GetTop(cache);
            // Session variables are set on every write, pending or not, so the last operation's ID
            // and status stay available to the session afterwards.
            sessionVars.LastOperationID = top.OperationID;
            sessionVars.LastOperationStatus = top.OperationStatus;

            // For a pending operation the host gets only a warning naming the DN and operation ID;
            // no object is written to the pipeline.
            if (top.OperationStatus == OperationStatus.Pending)
            {
                var msg = string.Format(StringTable.WarningOperationWasSubmittedForApproval, top.DN, top.OperationID);
                hostServices.WriteWarning(msg);
            }
            else
            {
                hostServices.WriteObject(objectFactory.Create(cache));
            }

        }

    }
}
