/*
 * Converts a task action request into an XML string, using an XmlSerializer that the constructor
 * builds once for the request type.
 */
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using SybeTixServer.XmlObjects;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.ExecuteTaskAction
{
    internal class TaskActionRequestSerializer : ITaskActionRequestSerializer
    {
        private readonly XmlSerializer serializer;

        public TaskActionRequestSerializer()
        {
            serializer = new XmlSerializer(typeof(XmlExecuteTaskActionRequest));
        }

        #region ITaskActionRequestSerializer Members

        string ITaskActionRequestSerializer.Serialize(ITaskActionRequest request)
        {
            var sb = new StringBuilder();
            // The using block disposes the writer, which flushes its buffered output into the
            // StringBuilder. ToString is therefore called only after the block ends, so it reads
            // the complete XML.
            using (XmlWriter writer = XmlWriter.Create(sb))
            {
                serializer.Serialize(writer, request.XmlRequest);
            }

            return sb.ToString();
        }

        #endregion
    }
}
