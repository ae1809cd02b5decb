/*
 * Abstract PowerShell cmdlet base with no members beyond those of PSCmdlet.
 */
using System.Management.Automation;

namespace SybeTix.ArsPowerShellSnapIn.Commands
{
    public abstract class QuestCmdlet : PSCmdlet
    {
    }
}
