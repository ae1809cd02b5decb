/*
 * Retrieves workflow definitions by passing this cmdlet's parameters to the command registered as
 * "Object.Get". BeginProcessing first checks the Active Roles server requirement, fixes the object
 * type, and fills in a default search root. ProcessRecord and EndProcessing then pass each piped
 * record, and the end of input, to the command resolved under that same name.
 */
using System;
using System.Management.Automation;
using Microsoft.Practices.Unity;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Configuration;
using SybeTix.ArsPowerShellSnapIn.Data;

namespace SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets
{
    /// <summary>
    /// Retrieves workflow definitions.
    /// </summary>
    [Cmdlet(VerbsCommon.Get, "QARSWorkflowDefinition")]
    public class GetWorkflowDefinitionCmdlet : BaseGetObjectCmdlet
    {

        protected override void BeginProcessing()
        {
            var requirement = GetContainer().Resolve<IRequirementsValidator>();
            requirement.ActiveRolesServer();
            IRootDSE rootDse = GetContainer().Resolve<IRootDSE>();
            // The type is set without any check, so it replaces any earlier Type value in
            // Parameters.
            Parameters.Set(ParameterId.Type, "edsWorkflowDefinition");
            // A SearchRoot given by the caller is kept. Only when none was given does the search
            // fall back to the root DSE's workflow definitions container.
            if (Parameters.Get(ParameterId.SearchRoot).IsEmpty)
            {
                Parameters.Set(ParameterId.SearchRoot, IdentityParameter.FromDN(rootDse.WorkflowDefinitionsDN));
            }

            var command = GetContainer().Resolve<ICommand>("Object.Get");
            command.BeginProcessing(Parameters);
        }

        protected override void ProcessRecord()
        {
            var command = GetContainer().Resolve<ICommand>("Object.Get");
            command.ProcessRecord(Record);
        }

        protected override void EndProcessing()
        {
            var command = GetContainer().Resolve<ICommand>("Object.Get");
            command.EndProcessing();
        }
    }
}
