/*
 * Holds one page of operation-history results: the operations built by
 * OperationSearchResponseBuilder plus the cookie and last-page flag copied from the deserialized
 * XML response. Its static Parse turns raw response XML into that XML object and is what
 * OperationSearchResponseParser calls.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Responses
{
    using System.Collections.Generic;
    using System.IO;
    using System.Xml.Serialization;

    using Operations;

    using SybeTixServer.XmlObjects;

    public class OperationSearchResponse : IOperationSearchResponse
    {
        private readonly string cookie;
        private readonly bool lastPage;
        private readonly IEnumerable<IOperation> operations;

        /// <summary>
        /// Only Cookie and LastPage are read from the XML response; the operations come in already
        /// built as a separate argument.
        /// </summary>
        public OperationSearchResponse(XmlOperationSearchResponse response, IEnumerable<IOperation> operations)
        {
            this.cookie = response.Cookie;
            this.operations = operations;
            this.lastPage = response.LastPage;
        }

        /// <summary>
        /// XmlSerializer throws InvalidOperationException when the text is not a valid
        /// XmlOperationSearchResponse.
        /// </summary>
        public static XmlOperationSearchResponse Parse(string xmlResponse)
        {
            using (StringReader reader = new StringReader(xmlResponse))
            {
                XmlSerializer serializer =
                    new XmlSerializer(typeof(XmlOperationSearchResponse));
                return (XmlOperationSearchResponse)serializer.Deserialize(reader);
            }
        }

        public IEnumerable<IOperation> Operations
        {
            get
            {
                return this.operations;
            }
        }

        public string Cookie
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
                // Inverts the response flag: LastPage false gives true, meaning more results are
                // available.
                return !this.lastPage;
            }
        }
    }
}
