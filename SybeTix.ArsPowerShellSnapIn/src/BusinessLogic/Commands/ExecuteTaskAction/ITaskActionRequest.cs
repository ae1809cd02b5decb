/*
 * Wraps an XmlExecuteTaskActionRequest as an IRequest so it can be used wherever an IRequest is
 * expected.
 */
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;
using SybeTixServer.XmlObjects;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.ExecuteTaskAction
{
    public interface ITaskActionRequest : IRequest
    {
        XmlExecuteTaskActionRequest XmlRequest { get; }
    }
}
