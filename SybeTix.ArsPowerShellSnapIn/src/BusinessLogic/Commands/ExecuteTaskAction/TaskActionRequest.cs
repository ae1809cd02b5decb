/*
 * Wraps the XML request object for a task action so it can be handed to the directory as an
 * IRequest. It produces its XML text by passing itself to the injected serializer. The Cookie
 * property throws NotSupportedException on both get and set.
 */
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;
using SybeTixServer.XmlObjects;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.ExecuteTaskAction
{
    internal class TaskActionRequest : ITaskActionRequest, IRequest
    {
        private readonly XmlExecuteTaskActionRequest xmlRequest;
        private readonly ITaskActionRequestSerializer serializer;

        public TaskActionRequest(XmlExecuteTaskActionRequest xmlRequest, ITaskActionRequestSerializer serializer)
        {
            this.xmlRequest = xmlRequest;
            this.serializer = serializer;
        }

        #region IRequest Members

        public string Cookie
        {
            get { throw new System.NotSupportedException(); }
            set { throw new System.NotSupportedException(); }
        }

        #endregion

        #region ITaskActionRequest Members

        /// <summary>
        /// The serializer reads XmlRequest back from this object, so this class and the serializer
        /// are used as a pair.
        /// </summary>
        public string Serialize()
        {
            return serializer.Serialize(this);
        }

        public XmlExecuteTaskActionRequest XmlRequest
        {
            get { return xmlRequest; }
        }

        #endregion
    }
}
