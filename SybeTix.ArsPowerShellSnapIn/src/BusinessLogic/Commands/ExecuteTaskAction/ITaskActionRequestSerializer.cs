/*
 * Turns a task action request into a string.
 */
using System.Xml.Serialization;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.ExecuteTaskAction
{
    public interface ITaskActionRequestSerializer
    {
        string Serialize(ITaskActionRequest request);
    }
}
