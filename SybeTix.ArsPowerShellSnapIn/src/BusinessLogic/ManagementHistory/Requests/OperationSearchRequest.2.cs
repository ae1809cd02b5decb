namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Requests
{
    using System;
    using System.IO;
    using System.Text;
    using System.Xml;
    using System.Xml.Serialization;

    using DirectoryAccess;

    using SybeTixServer.XmlObjects;

    /// <summary>
    /// Represents a request to retrieve history of completed operations.
    /// </summary>
    public class OperationSearchRequest : IOperationSearchRequest, IRequest
    {
        /// <summary>
        /// Cookie and Serialize read and write this object directly, so setting Cookie changes the
        /// XML sent with the next page request.
        /// </summary>
        private readonly XmlOperationSearchRequest xmlRequest;

        /// <summary>
        /// Initializes a new instance of the <see cref="OperationSearchRequest"/> class.
        /// </summary>
        /// <param name="xmlRequest">
        /// Xml object that represents this request.
        /// </param>
        public OperationSearchRequest(XmlOperationSearchRequest xmlRequest)
        {
            this.xmlRequest = xmlRequest;
        }

        /// <summary>
        /// Parses an XML request and instantiates a <see cref="OperationSearchRequest"/>.
        /// </summary>
        /// <param name="filePath">
        /// Path to the XML file that contains a serialized request.
        /// </param>
        /// <returns>
        /// The parsed request.
        /// </returns>
        public static OperationSearchRequest FromFile(string filePath)
        {
            // XmlReader.Create opens the file and disposing the reader closes it again, even if
            // deserialization throws.
            using (XmlReader reader = XmlReader.Create(filePath))
            {
                XmlSerializer serializer =
                    new XmlSerializer(typeof(XmlOperationSearchRequest));
                return new OperationSearchRequest(
                    (XmlOperationSearchRequest)serializer.Deserialize(reader));
            }
        }

        /// <summary>
        /// Parses an XML request and instantiates a <see cref="OperationSearchRequest"/>.
        /// </summary>
        /// <param name="xmlRequest">
        /// Serialized request.
        /// </param>
        /// <returns>
        /// The parsed request.
        /// </returns>
        public static OperationSearchRequest FromString(string xmlRequest)
        {
            using (StringReader reader = new StringReader(xmlRequest))
            {
                XmlSerializer serializer =
                    new XmlSerializer(typeof(XmlOperationSearchRequest));
                return new OperationSearchRequest(
                    (XmlOperationSearchRequest)serializer.Deserialize(reader));
            }
        }

        /// <summary>
        /// Gets or sets the cookie that represents 
        /// a bookmark in the collection of operations that match this request.
        /// </summary>
        public string Cookie
        {
            get
            {
                return this.xmlRequest.Cookie;
            }

            set
            {
                this.xmlRequest.Cookie = value;
            }
        }

        /// <summary>
        /// Returns an xml string representing the XML request suitable for serialization.
        /// </summary>
        public string Serialize()
        {
            // The writer fills this buffer, and the buffer is read only after the writer has been
            // disposed, so the serialized text is complete.
            StringBuilder outputBuffer = new StringBuilder();

            using (StringWriter outputWriter = new StringWriter(outputBuffer))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(XmlOperationSearchRequest));
                serializer.Serialize(outputWriter, this.xmlRequest);
            }

            return outputBuffer.ToString();
        }

        /// <summary>
        /// Determines if this instance is the same as the specified object.
        /// </summary>
        /// <param name="obj">OperationSearchRequest object to compare this instance to.</param>
        /// <returns>
        /// True if this instance is the same as the specified request, 
        /// and false otherwise.
        /// </returns>
        public override bool Equals(object obj)
        {
            OperationSearchRequest request = obj as OperationSearchRequest;
            return request != null && this.Equals(request);
        }
        
        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>
        /// <returns>
        /// A 32-bit signed integer hash code.
        /// </returns>
        public override int GetHashCode()
        {
            // Every instance shares one hash code, so hashed collections fall back to Equals for
            // each lookup, yet two requests that are Equals still always agree on the hash.
            return 0; //To suppress a warning
        }

        /// <summary>
        /// Gets the maximum number of operations to be returned.
        /// </summary>
        public int PageSize
        {
            get
            {
                return this.xmlRequest.PageSize;
            }
        }

        /// <summary>
        /// Two requests are equal only when page size, cookie, IncludeTasks and the filter all
        /// match. A page fetched with a different cookie therefore counts as a different request.
        /// </summary>
        private bool Equals(OperationSearchRequest request)
        {
            if (object.ReferenceEquals(null, request))
            {
                return false;
            }

            if (request.xmlRequest.PageSize != this.xmlRequest.PageSize)
            {
                return false;
            }

            if (request.xmlRequest.Cookie != this.xmlRequest.Cookie)
            {
                return false;
            }

            if (request.xmlRequest.IncludeTasks != this.xmlRequest.IncludeTasks)
            {
                return false;
            }

            if (!FiltersEqual(request.xmlRequest.Filter, this.xmlRequest.Filter))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Compares only the top-level Name, Operator and Value of each filter. Two null filters
        /// are equal, and a null filter never equals a non-null one.
        /// </summary>
        private static bool FiltersEqual(
            SybeTixServer.Common.Services.WorkflowObjectFilter filter1,
            SybeTixServer.Common.Services.WorkflowObjectFilter filter2)
        {
            if (filter1 == null && filter2 == null)
            {
                return true;
            }

            if (filter1 == null)
            {
                return false;
            }

            if (filter2 == null)
            {
                return false;
            }

            if (!string.Equals(filter1.Name, filter2.Name))
            {
                return false;
            }

            if (filter1.Operator != filter2.Operator)
            {
                return false;
            }

            // object.Equals treats two null values as equal and otherwise uses the runtime Equals
            // of the value type, so boxed numbers of different types do not match.
            if (!object.Equals(filter1.Value, filter2.Value))
            {
                return false;
            }

            return true;
        }
    }
}
