/*
 * A contract that creates a Request from a type name and converts requests and responses to and
 * from XML objects; the reverse conversions fill a Request the caller supplies rather than
 * returning a new one.
 */
using System;
using System.Collections.Generic;

namespace SybeTixServer.Requests {
    public interface IRequestTypeProvider {
        Request CreateRequest(string requestType);
        object ConvertRequestToXmlObject(Request request);
        object ConvertResponseToXmlObject(Request request);
        void ConvertXmlObjectToRequest(object xmlObject, Request destination);
        void ConvertXmlObjectToResponse(object xmlObject, Request destination);
        IList<string> SupportedRequestTypes { get; }
        IList<Type> SupportedXmlRequestTypes { get; }
    }
}
