/*
 * Holds one page of task-history results: the tasks built by TaskSearchResponseBuilder plus the
 * cookie and last-page flag copied from the deserialized XML response. Its static Parse, called by
 * TaskSearchResponseParser, deserializes raw XML and throws InvalidOperationException when the
 * text is not a valid XmlTaskSearchResponse.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks;
using SybeTixServer.XmlObjects;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Responses
{
    public class TaskSearchResponse : ITaskSearchResponse
    {
        private readonly IEnumerable<ITask> tasks;
        private readonly string cookie;
        private readonly bool lastPage;

        public TaskSearchResponse(XmlTaskSearchResponse xmlResponse, IEnumerable<ITask> tasks)
        {
            this.tasks = tasks;
            this.cookie = xmlResponse.Cookie;
            this.lastPage = xmlResponse.LastPage;
        }

        public static XmlTaskSearchResponse Parse(string xmlResponse)
        {
            using (StringReader reader = new StringReader(xmlResponse))
            {
                XmlSerializer serializer =
                    new XmlSerializer(typeof(XmlTaskSearchResponse));
                return (XmlTaskSearchResponse)serializer.Deserialize(reader);
            }
        }

        #region ITaskSearchResponse Members

        /// <summary>
        /// Tasks and Cookie are explicit interface implementations, so they can be read only
        /// through an ITaskSearchResponse reference; MoreResultsAvailable is public.
        /// </summary>
        IEnumerable<ITask> ITaskSearchResponse.Tasks
        {
            get
            {
                return this.tasks;
            }
        }

        string ITaskSearchResponse.Cookie
        {
            get
            {
                return this.cookie;
            }
        }

        public bool MoreResultsAvailable
        {
            get
            {
                // True whenever the response was not marked as the last page.
                return !this.lastPage;
            }
        }
        #endregion
    }
}
