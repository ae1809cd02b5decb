/*
 * Declares name-keyed access to session variables; values are read and written as plain objects,
 * with reads given a caller-supplied default alongside the name.
 */
using System.Management.Automation;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations;

namespace SybeTix.ArsPowerShellSnapIn.Powershell.Environment
{
    public interface ISessionState
    {
        /// <summary>
        /// Callers must cast the returned object themselves.
        /// </summary>
        object GetVariableValueOrDefault(string variableName, object defaultValue);

        void SetVariableValue(string variableName, object variableValue);
    }
}
