/*
 * Extends IRequest with the XmlExecuteTaskActionRequest it carries; ITaskActionRequestSerializer
 * takes this type as input.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.ExecuteTaskAction
{
    using DirectoryAccess;
    using SybeTixServer.XmlObjects;

    public interface ITaskActionRequest : IRequest
    {
        XmlExecuteTaskActionRequest XmlRequest { get; }
    }
}
