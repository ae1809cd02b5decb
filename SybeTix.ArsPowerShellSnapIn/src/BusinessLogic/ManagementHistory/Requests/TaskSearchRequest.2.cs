/*
 * Wraps an XmlTaskSearchRequest so it can be used as a task-history search request. FromFile and
 * FromString build one by deserializing XML, and TaskSearchRequestBuilder builds one from an
 * object it fills in itself. IRequest.Serialize turns the wrapped object back into XML text.
 * PageSize, Equals and XmlRequest all read that one wrapped object.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;
using SybeTixServer.XmlObjects;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Requests
{
    internal class TaskSearchRequest : ITaskSearchRequest, IRequest
    {
        private readonly XmlTaskSearchRequest xmlRequest;

        public TaskSearchRequest(XmlTaskSearchRequest xmlRequest)
        {
            this.xmlRequest = xmlRequest;
        }

        public static TaskSearchRequest FromFile(string filePath)
        {
            using (XmlReader reader = XmlReader.Create(filePath))
            {
                XmlSerializer serializer =
                    new XmlSerializer(typeof(XmlTaskSearchRequest));
                return new TaskSearchRequest(
                    (XmlTaskSearchRequest)serializer.Deserialize(reader));
            }
        }

        public static TaskSearchRequest FromString(string xmlRequest)
        {
            using (StringReader reader = new StringReader(xmlRequest))
            {
                XmlSerializer serializer =
                    new XmlSerializer(typeof(XmlTaskSearchRequest));
                return new TaskSearchRequest(
                    (XmlTaskSearchRequest)serializer.Deserialize(reader));
            }
        }

        #region IRequest Members

        /// <summary>
        /// Reading or writing the cookie through IRequest always throws NotSupportedException, so
        /// no cookie can be carried to fetch a later page.
        /// </summary>
        string IRequest.Cookie
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// The result is read from the buffer only after the writer has been disposed.
        /// </summary>
        string IRequest.Serialize()
        {
            StringBuilder outputBuffer = new StringBuilder();

            using (StringWriter outputWriter = new StringWriter(outputBuffer))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(XmlTaskSearchRequest));
                serializer.Serialize(outputWriter, this.xmlRequest);
            }

            return outputBuffer.ToString();
        }
        #endregion

        public int PageSize
        {
            get
            {
                return this.xmlRequest.PageSize;
            }
        }


        public override bool Equals(object obj)
        {
            TaskSearchRequest request = obj as TaskSearchRequest;
            // The argument is statically a TaskSearchRequest, so this calls the typed overload
            // below, not this method again; a null or any other type gives false.
            return request != null && this.Equals(request);
        }

        /// <summary>
        /// Two requests are equal when page size and IncludeOperations match; only these two fields
        /// are compared.
        /// </summary>
        public bool Equals(TaskSearchRequest request)
        {
            if (object.ReferenceEquals(null, request))
            {
                return false;
            }

            if (request.xmlRequest.PageSize != this.xmlRequest.PageSize)
            {
                return false;
            }

            if (request.xmlRequest.IncludeOperations != this.xmlRequest.IncludeOperations)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Every instance returns the same hash code, so requests that are equal always share a
        /// hash, and hashed collections rely on Equals for each lookup.
        /// </summary>
        public override int GetHashCode()
        {
            return 0;//To suppress a warning
        }

        internal XmlTaskSearchRequest XmlRequest
        {
            get
            {
                return this.xmlRequest;
            }
        }
    }
}
