/*
 * Converts nine kinds of workflow request between in-memory Request objects and XML objects, in
 * both directions, for both the request payload and its response. A single shared instance,
 * reached through Instance, picks a static converter for each kind by switching on the request
 * type string. It then casts the Request to the concrete class that the string names.
 * CreateRequest builds an empty destination for a type name, and ConvertXmlObjectToRequest or
 * ConvertXmlObjectToResponse then fill it from an XML object. ConvertRequestToXmlObject and
 * ConvertResponseToXmlObject go the other way. The type-name strings must stay identical across
 * CreateRequest, the four dispatchers and SupportedRequestTypes, or a kind will work in one
 * direction and fail in another.
 */
using System;
using System.Collections.Generic;
using SybeTixServer.Requests;
using SybeTixServer.XmlObjects;
using SybeTixServer.Workflow.Configuration;

namespace SybeTixServer.Workflow
{
    /// <summary>
    /// Holds no instance state and every converter is static, so the one instance serves only as
    /// the IRequestTypeProvider that callers of the interface work with.
    /// </summary>
    public class WorkflowRequestTypeProvider : IRequestTypeProvider
    {
        /// <summary>
        /// Private, so the static _instance is the only object of this class that can exist; code
        /// outside cannot construct another.
        /// </summary>
        private WorkflowRequestTypeProvider() { }

        /// <summary>
        /// Returns the object created by the _instance field initializer, so every read yields the
        /// same provider.
        /// </summary>
        public static IRequestTypeProvider Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Maps a type name to a new, empty request of the matching class, ready to be filled by
        /// ConvertXmlObjectToRequest. String switch matching is exact and case-sensitive, so
        /// "operationsearch" matches no case.
        /// </summary>
        public Request CreateRequest(string requestType)
        {
            switch (requestType)
            {
                case "OperationSearch":
                    return new OperationSearchRequest();
                case "WorkflowTaskSearch":
                    return new WorkflowTaskSearchRequest();
                case "ExecuteTaskAction":
                    return new ExecuteTaskActionRequest();
                case "ExecuteOperationAction":
                    return new ExecuteOperationActionRequest();
                case "ApplicationDataSearch":
                    return new ApplicationDataSearchRequest();
                case "SaveApplicationData":
                    return new SaveApplicationDataRequest();
                case "NotificationTemplatePreview":
                    return new NotificationTemplatePreviewRequest();
                case "InitiateReview":
                    return new InitiateReviewRequest();
                case "AttestationReviewSearch":
                    return new AttestationReviewSearchRequest();
            }

            // A null or unknown name ends here with InvalidOperationException, while the four
            // Convert dispatchers below throw NotSupportedException for the same situation.
            throw new InvalidOperationException();
        }

        /// <summary>
        /// Serializes the request part, with RequestType choosing both the converter and the cast.
        /// If a Request reports a name that does not fit its class, for example RequestType
        /// "InitiateReview" on an OperationSearchRequest, the cast throws InvalidCastException
        /// before any conversion runs.
        /// </summary>
        public object ConvertRequestToXmlObject(Request request)
        {
            switch (request.RequestType)
            {
                case "OperationSearch":
                    return ConvertOperationSearchRequestToXmlObject((OperationSearchRequest)request);
                case "WorkflowTaskSearch":
                    return ConvertTaskSearchRequestToXmlObject((WorkflowTaskSearchRequest)request);
                case "ExecuteTaskAction":
                    return ConvertExecuteTaskActionRequestToXmlObject((ExecuteTaskActionRequest)request);
                case "ExecuteOperationAction":
                    return ConvertExecuteOperationActionRequestToXmlObject((ExecuteOperationActionRequest)request);
                case "ApplicationDataSearch":
                    return ConvertApplicationDataSearchRequestToXmlObject((ApplicationDataSearchRequest)request);
                case "SaveApplicationData":
                    return ConvertSaveApplicationDataRequestToXmlObject((SaveApplicationDataRequest)request);
                case "NotificationTemplatePreview":
                    return ConvertNotificationTemplatePreviewRequestToXmlObject((NotificationTemplatePreviewRequest)request);
                case "InitiateReview":
                    return ConvertInitiateReviewRequestToXmlObject((InitiateReviewRequest)request);
                case "AttestationReviewSearch":
                    return ConvertAttestationReviewRequestToXmlObject((AttestationReviewSearchRequest)request);
            }

            // Reached for any RequestType outside the nine names handled above.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Uses the same dispatch as the request path, but most of the converters it reaches read
        /// request.Response and its collections. That response therefore needs to be present and
        /// filled before this is called.
        /// </summary>
        public object ConvertResponseToXmlObject(Request request)
        {
            switch (request.RequestType)
            {
                case "OperationSearch":
                    return ConvertOperationSearchResponseToXmlObject((OperationSearchRequest)request);
                case "WorkflowTaskSearch":
                    return ConvertTaskSearchResponseToXmlObject((WorkflowTaskSearchRequest)request);
                case "ExecuteTaskAction":
                    return ConvertExecuteTaskActionResponseToXmlObject((ExecuteTaskActionRequest)request);
                case "ExecuteOperationAction":
                    return ConvertExecuteOperationActionResponseToXmlObject((ExecuteOperationActionRequest)request);
                case "ApplicationDataSearch":
                    return ConvertApplicationDataSearchResponseToXmlObject((ApplicationDataSearchRequest)request);
                case "SaveApplicationData":
                    return ConvertSaveApplicationDataResponseToXmlObject((SaveApplicationDataRequest)request);
                case "NotificationTemplatePreview":
                    return ConvertNotificationTemplatePreviewResponseToXmlObject((NotificationTemplatePreviewRequest)request);
                case "InitiateReview":
                    return ConvertInitiateReviewResponseToXmlObject((InitiateReviewRequest)request);
                case "AttestationReviewSearch":
                    return ConvertAttestationReviewSearchResponseToXmlObject((AttestationReviewSearchRequest)request);
            }

            throw new NotSupportedException();
        }

        /// <summary>
        /// Fills an existing request, such as one made by CreateRequest, from a deserialized XML
        /// object. The destination's RequestType picks the converter. Each converter then uses 'as'
        /// to check that xmlObject is the matching XML class, and throws InvalidOperationException
        /// when it is null or of another class.
        /// </summary>
        public void ConvertXmlObjectToRequest(object xmlObject, Request destination)
        {
            switch (destination.RequestType)
            {
                case "OperationSearch":
                    ConvertXmlObjectToOperationSearchRequest(xmlObject, (OperationSearchRequest)destination);
                    break;
                case "WorkflowTaskSearch":
                    ConvertXmlObjectToTaskSearchRequest(xmlObject, (WorkflowTaskSearchRequest)destination);
                    break;
                case "ExecuteTaskAction":
                    ConvertXmlObjectToExecuteTaskActionRequest(xmlObject, (ExecuteTaskActionRequest)destination);
                    break;
                case "ExecuteOperationAction":
                    ConvertXmlObjectToExecuteOperationActionRequest(xmlObject, (ExecuteOperationActionRequest)destination);
                    break;
                case "ApplicationDataSearch":
                    ConvertXmlObjectToApplicationDataSearchRequest(xmlObject, (ApplicationDataSearchRequest)destination);
                    break;
                case "SaveApplicationData":
                    ConvertXmlObjectToSaveApplicationDataRequest(xmlObject, (SaveApplicationDataRequest)destination);
                    break;
                case "NotificationTemplatePreview":
                    ConvertXmlObjectToNotificationTemplatePreviewRequest(xmlObject, (NotificationTemplatePreviewRequest)destination);
                    break;
                case "InitiateReview":
                    ConvertXmlObjectToInitiateReviewRequest(xmlObject, (InitiateReviewRequest)destination);
                    break;
                case "AttestationReviewSearch":
                    ConvertXmlObjectToAttestationReviewSearchRequest(xmlObject, (AttestationReviewSearchRequest)destination);
                    break;
                // An unknown type name throws here, before xmlObject is looked at at all.
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Mirrors ConvertXmlObjectToRequest for the response side. The converters write into the
        /// destination's existing Response object and its collections instead of creating a new
        /// response.
        /// </summary>
        public void ConvertXmlObjectToResponse(object xmlObject, Request destination)
        {
            switch (destination.RequestType)
            {
                case "OperationSearch":
                    ConvertXmlObjectToOperationSearchResponse(xmlObject, (OperationSearchRequest)destination);
                    break;
                case "WorkflowTaskSearch":
                    ConvertXmlObjectToTaskSearchResponse(xmlObject, (WorkflowTaskSearchRequest)destination);
                    break;
                case "ExecuteTaskAction":
                    ConvertXmlObjectToExecuteTaskActionResponse(xmlObject, (ExecuteTaskActionRequest)destination);
                    break;
                case "ExecuteOperationAction":
                    ConvertXmlObjectToExecuteOperationActionResponse(xmlObject, (ExecuteOperationActionRequest)destination);
                    break;
                case "ApplicationDataSearch":
                    ConvertXmlObjectToApplicationDataSearchResponse(xmlObject, (ApplicationDataSearchRequest)destination);
                    break;
                case "SaveApplicationData":
                    ConvertXmlObjectToSaveApplicationDataResponse(xmlObject, (SaveApplicationDataRequest)destination);
                    break;
                case "NotificationTemplatePreview":
                    ConvertXmlObjectToNotificationTemplatePreviewResponse(xmlObject, (NotificationTemplatePreviewRequest)destination);
                    break;
                case "InitiateReview":
                    ConvertXmlObjectToInitiateReviewResponse(xmlObject, (InitiateReviewRequest)destination);
                    break;
                case "AttestationReviewSearch":
                    ConvertXmlObjectToAttestationReviewSearchResponse(xmlObject, (AttestationReviewSearchRequest)destination);
                    break;
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Builds a new array on every get, so each caller gets its own copy. Because the list is a
        /// fixed-size array, Add or Remove through IList throws NotSupportedException. The nine
        /// names must match the case labels in CreateRequest and in the four dispatchers, or a
        /// listed type would fail at run time.
        /// </summary>
        public IList<string> SupportedRequestTypes
        {
            get
            {
                return new string[]
                {
                    "OperationSearch",
                    "WorkflowTaskSearch",
                    "ExecuteTaskAction",
                    "ExecuteOperationAction",
                    "ApplicationDataSearch",
                    "SaveApplicationData",
                    "NotificationTemplatePreview",
                    "InitiateReview",
                    "AttestationReviewSearch"
                };
            }
        }

        /// <summary>
        /// Lists the request class and the response class of all nine kinds. It also lists other
        /// types that are not top-level requests, such as XmlOperation, XmlApprovalTask,
        /// XmlMailMessage, ApprovalRule and NotificationConfiguration. A new array is built on
        /// every get.
        /// </summary>
        public IList<Type> SupportedXmlRequestTypes
        {
            get
            {
                return new Type[]
                {
                    typeof(XmlOperationSearchRequest),
                    typeof(XmlOperationSearchResponse),
                    typeof(XmlTaskSearchRequest),
                    typeof(XmlTaskSearchResponse),
                    typeof(XmlOperation),
                    typeof(XmlApprovalTask),
                    typeof(XmlScheduledLinkTask),
                    typeof(XmlApplicationData),
                    typeof(XmlOperationFragment),
                    typeof(XmlExecuteTaskActionRequest),
                    typeof(XmlExecuteTaskActionResponse),
                    typeof(XmlExecuteOperationActionRequest),
                    typeof(XmlExecuteOperationActionResponse),
                    typeof(XmlMailConfiguration),
                    typeof(XmlMailMessage),
                    typeof(DeprovisionReports),
                    typeof(XmlApplicationDataSearchRequest),
                    typeof(XmlApplicationDataSearchResponse),
                    typeof(XmlSaveApplicationDataRequest),
                    typeof(XmlSaveApplicationDataResponse),
                    typeof(XmlTaskActionRecord),
                    typeof(XmlChangeHistoryLogFilter),
                    typeof(ApprovalRule),
                    typeof(NotificationConfiguration),
                    typeof(XmlNotificationTemplatePreviewRequest),
                    typeof(XmlNotificationTemplatePreviewResponse),
                    typeof(XmlInitiateReviewRequest),
                    typeof(XmlInitiateReviewResponse),
                    typeof(XmlGroupMembershipReviewTask),
                    typeof(XmlAttestationReviewSearchRequest),
                    typeof(XmlAttestationReviewSearchResponse)
                };
            }
        }

        /// <summary>
        /// Copies filter, page size, view name, the task flag and the cookie unchanged.
        /// </summary>
        public static object ConvertOperationSearchRequestToXmlObject(OperationSearchRequest request)
        {
            XmlOperationSearchRequest xmlRequest = new XmlOperationSearchRequest();
            xmlRequest.Filter = request.Filter;
            xmlRequest.PageSize = request.PageSize;
            xmlRequest.ViewName = request.ViewName;
            xmlRequest.IncludeTasks = request.IncludeTasks;

            // TestGuid is a nullable Guid on the request but a string in XML. Null leaves the XML
            // field unset. Otherwise Guid.ToString() gives the 36-character hyphenated form, which
            // the reverse converter parses back with new Guid(string).
            if (request.TestGuid != null)
            {
                xmlRequest.TestGuid = request.TestGuid.Value.ToString();
            }

            xmlRequest.Cookie = request.Cookie;
            return xmlRequest;
        }

        /// <summary>
        /// Has the same shape as the operation search conversion, with IncludeOperations in place
        /// of IncludeTasks.
        /// </summary>
        public static object ConvertTaskSearchRequestToXmlObject(WorkflowTaskSearchRequest request)
        {
            XmlTaskSearchRequest xmlRequest = new XmlTaskSearchRequest();
            xmlRequest.Filter = request.Filter;
            xmlRequest.PageSize = request.PageSize;
            xmlRequest.ViewName = request.ViewName;
            xmlRequest.IncludeOperations = request.IncludeOperations;

            if (request.TestGuid != null)
            {
                xmlRequest.TestGuid = request.TestGuid.Value.ToString();
            }

            xmlRequest.Cookie = request.Cookie;
            return xmlRequest;
        }

        /// <summary>
        /// Turns the Parameters name/value pairs into an XmlActionParameter array, sized to the
        /// count and filled in enumeration order.
        /// </summary>
        public static object ConvertExecuteTaskActionRequestToXmlObject(ExecuteTaskActionRequest request)
        {
            XmlExecuteTaskActionRequest xmlRequest = new XmlExecuteTaskActionRequest();
            xmlRequest.TaskID = request.TaskID;
            xmlRequest.Action = request.Action;

            // With no parameters the array is left unset instead of being made zero-length. For
            // example, pairs {"reason":"late","comment":"ok"} give two elements at index 0 and 1,
            // each holding one Name and one Value.
            if (request.Parameters.Count > 0)
            {
                xmlRequest.Parameters = new XmlActionParameter[request.Parameters.Count];
                // Kept as a separate index because foreach over the pairs gives no position. After
                // the loop it equals Parameters.Count, which exactly fills the array.
                int i = 0;

                foreach (KeyValuePair<string, string> pair in request.Parameters)
                {
                    xmlRequest.Parameters[i] = new XmlActionParameter();
                    xmlRequest.Parameters[i].Name = pair.Key;
                    xmlRequest.Parameters[i].Value = pair.Value;
                    ++i;
                }
            }

            return xmlRequest;
        }

        /// <summary>
        /// Has the same steps as the task action conversion, keyed by OperationID instead of
        /// TaskID.
        /// </summary>
        public static object ConvertExecuteOperationActionRequestToXmlObject(ExecuteOperationActionRequest request)
        {
            XmlExecuteOperationActionRequest xmlRequest = new XmlExecuteOperationActionRequest();
            xmlRequest.OperationID = request.OperationID;
            xmlRequest.Action = request.Action;

            if (request.Parameters.Count > 0)
            {
                xmlRequest.Parameters = new XmlActionParameter[request.Parameters.Count];
                int i = 0;

                foreach (KeyValuePair<string, string> pair in request.Parameters)
                {
                    xmlRequest.Parameters[i] = new XmlActionParameter();
                    xmlRequest.Parameters[i].Name = pair.Key;
                    xmlRequest.Parameters[i].Value = pair.Value;
                    ++i;
                }
            }

            return xmlRequest;
        }

        /// <summary>
        /// Copies only filter, page size and the optional TestGuid, since this search has no cookie
        /// or view name.
        /// </summary>
        public static object ConvertApplicationDataSearchRequestToXmlObject(ApplicationDataSearchRequest request)
        {
            XmlApplicationDataSearchRequest xmlRequest = new XmlApplicationDataSearchRequest();
            xmlRequest.Filter = request.Filter;
            xmlRequest.PageSize = request.PageSize;

            if (request.TestGuid != null)
            {
                xmlRequest.TestGuid = request.TestGuid.Value.ToString();
            }

            return xmlRequest;
        }

        /// <summary>
        /// The application data is converted through its own ToXmlObject. TestGuid follows the same
        /// null rule as the search requests.
        /// </summary>
        public static object ConvertSaveApplicationDataRequestToXmlObject(SaveApplicationDataRequest request)
        {
            XmlSaveApplicationDataRequest xmlRequest = new XmlSaveApplicationDataRequest();
            xmlRequest.ApplicationData = request.ApplicationData.ToXmlObject();

            if (request.TestGuid != null)
            {
                xmlRequest.TestGuid = request.TestGuid.Value.ToString();
            }

            return xmlRequest;
        }

        /// <summary>
        /// Type, ApprovalRule, AttestationReview and NotificationConfiguration are assigned
        /// directly, with no conversion step.
        /// </summary>
        public static object ConvertNotificationTemplatePreviewRequestToXmlObject(NotificationTemplatePreviewRequest request)
        {
            XmlNotificationTemplatePreviewRequest xmlRequest = new XmlNotificationTemplatePreviewRequest();
            xmlRequest.Type = request.Type;
            xmlRequest.ApprovalRule = request.ApprovalRule;
            xmlRequest.AttestationReview = request.AttestationReview;
            xmlRequest.NotificationConfiguration = request.NotificationConfiguration;

            // Operation and Task have XML forms of their own, so each is converted only when
            // present. A null one leaves its XML field unset.
            if (request.Operation != null)
            {
                xmlRequest.Operation = request.Operation.ToXmlObject();
            }

            if (request.Task != null)
            {
                xmlRequest.Task = request.Task.ToXmlObject();
            }

            return xmlRequest;
        }

        /// <summary>
        /// Only the review identifier travels with this request.
        /// </summary>
        public static object ConvertInitiateReviewRequestToXmlObject(InitiateReviewRequest request)
        {
            return new XmlInitiateReviewRequest
            {
                AttestationReviewGuid = request.AttestationReviewGuid
            };
        }

        /// <summary>
        /// Carries filter and view name only; page size, cookie and TestGuid are not part of this
        /// search.
        /// </summary>
        public static object ConvertAttestationReviewRequestToXmlObject(AttestationReviewSearchRequest request)
        {
            return new XmlAttestationReviewSearchRequest
            {
                Filter = request.Filter,
                ViewName = request.ViewName
            };
        }

        /// <summary>
        /// Builds arrays from the response collections by index, converting each element through
        /// its ToXmlObject.
        /// </summary>
        public static object ConvertOperationSearchResponseToXmlObject(OperationSearchRequest request)
        {
            XmlOperationSearchResponse xmlResponse = new XmlOperationSearchResponse();

            OperationCollection operations = request.Response.Operations;

            // An empty collection leaves its XML array unset rather than zero-length. The reverse
            // converter turns an unset array back into an empty collection.
            if (operations.Count > 0)
            {
                xmlResponse.Operations = new XmlOperation[operations.Count];

                for (int i = 0; i < xmlResponse.Operations.Length; ++i)
                {
                    xmlResponse.Operations[i] = operations[i].ToXmlObject();
                }
            }

            TaskCollection relatedTasks = request.Response.RelatedTasks;

            if (relatedTasks.Count > 0)
            {
                // RelatedTasks is an object array, so each element keeps whatever XML class its
                // task's ToXmlObject returns. Operations, by contrast, is typed as XmlOperation.
                xmlResponse.RelatedTasks = new object[relatedTasks.Count];

                for (int i = 0; i < xmlResponse.RelatedTasks.Length; ++i)
                {
                    xmlResponse.RelatedTasks[i] = relatedTasks[i].ToXmlObject();
                }
            }

            // Cookie and LastPage are copied unchanged, and the reverse converter restores both.
            xmlResponse.Cookie = request.Response.Cookie;
            xmlResponse.LastPage = request.Response.LastPage;
            return xmlResponse;
        }

        /// <summary>
        /// Mirrors the operation search response with the roles swapped. Tasks are the main list
        /// and go into an object array, and operations become the related list.
        /// </summary>
        public static object ConvertTaskSearchResponseToXmlObject(WorkflowTaskSearchRequest request)
        {
            XmlTaskSearchResponse xmlResponse = new XmlTaskSearchResponse();

            TaskCollection tasks = request.Response.Tasks;

            if (tasks.Count > 0)
            {
                xmlResponse.Tasks = new object[tasks.Count];

                for (int i = 0; i < xmlResponse.Tasks.Length; ++i)
                {
                    xmlResponse.Tasks[i] = tasks[i].ToXmlObject();
                }
            }

            OperationCollection relatedOperations = request.Response.RelatedOperations;

            if (relatedOperations.Count > 0)
            {
                xmlResponse.RelatedOperations = new XmlOperation[relatedOperations.Count];

                for (int i = 0; i < xmlResponse.RelatedOperations.Length; ++i)
                {
                    xmlResponse.RelatedOperations[i] = relatedOperations[i].ToXmlObject();
                }
            }

            xmlResponse.Cookie = request.Response.Cookie;
            xmlResponse.LastPage = request.Response.LastPage;
            return xmlResponse;
        }

        /// <summary>
        /// Returns a new XmlExecuteTaskActionResponse with no fields set.
        /// </summary>
        public static object ConvertExecuteTaskActionResponseToXmlObject(ExecuteTaskActionRequest request)
        {
            XmlExecuteTaskActionResponse xmlResponse = new XmlExecuteTaskActionResponse();
            return xmlResponse;
        }

        /// <summary>
        /// Returns a new XmlExecuteOperationActionResponse with no fields set.
        /// </summary>
        public static object ConvertExecuteOperationActionResponseToXmlObject(ExecuteOperationActionRequest request)
        {
            XmlExecuteOperationActionResponse xmlResponse = new XmlExecuteOperationActionResponse();
            return xmlResponse;
        }

        /// <summary>
        /// Converts each ApplicationData element by index through its ToXmlObject.
        /// </summary>
        public static object ConvertApplicationDataSearchResponseToXmlObject(ApplicationDataSearchRequest request)
        {
            XmlApplicationDataSearchResponse xmlResponse = new XmlApplicationDataSearchResponse();

            // Unlike the search responses above, the array is always allocated, so an empty result
            // gives a zero-length array instead of an unset field.
            xmlResponse.ApplicationDataCollection = new XmlApplicationData[request.Response.ApplicationDataCollection.Count];
            for (int i = 0; i < request.Response.ApplicationDataCollection.Count; i++)
            {
                xmlResponse.ApplicationDataCollection[i] = request.Response.ApplicationDataCollection[i].ToXmlObject();
            }

            return xmlResponse;
        }

        /// <summary>
        /// Always allocates the array, even for zero reviews.
        /// </summary>
        public static object ConvertAttestationReviewSearchResponseToXmlObject(AttestationReviewSearchRequest request)
        {
            XmlAttestationReviewSearchResponse xmlResponse = new XmlAttestationReviewSearchResponse();

            xmlResponse.AttestationReviewCollection = new AttestationReview[request.Response.AttestationReviews.Count];

            for (int i = 0; i < request.Response.AttestationReviews.Count; i++)
            {
                // The AttestationReview objects are stored as they are, with no ToXmlObject step,
                // unlike the elements of the other responses.
                xmlResponse.AttestationReviewCollection[i] = request.Response.AttestationReviews[i];
            }

            return xmlResponse;
        }

        /// <summary>
        /// The saved item's Guid goes out in its string form, which
        /// ConvertXmlObjectToSaveApplicationDataResponse parses back into a Guid.
        /// </summary>
        public static object ConvertSaveApplicationDataResponseToXmlObject(SaveApplicationDataRequest request)
        {
            var xmlResponse = new XmlSaveApplicationDataResponse
                {
                    Guid = request.Response.Guid.ToString()
                };

            return xmlResponse;
        }

        /// <summary>
        /// Only the rendered HtmlText crosses over.
        /// </summary>
        public static object ConvertNotificationTemplatePreviewResponseToXmlObject(NotificationTemplatePreviewRequest request)
        {
            var xmlResponse = new XmlNotificationTemplatePreviewResponse
                {
                    HtmlText = request.Response.HtmlText
                };

            return xmlResponse;
        }

        /// <summary>
        /// Each task goes through its ToXmlObject into an object array.
        /// </summary>
        public static object ConvertInitiateReviewResponseToXmlObject(InitiateReviewRequest request)
        {
            XmlInitiateReviewResponse xmlResponse = new XmlInitiateReviewResponse();

            var tasks = request.Response.Tasks;
            // With no tasks, Tasks stays unset. The reverse converter returns early on that unset
            // array and treats every element it does get as an XmlGroupMembershipReviewTask.
            if (tasks.Count > 0)
            {
                xmlResponse.Tasks = new object[tasks.Count];

                for (int i = 0; i < tasks.Count; i++)
                {
                    xmlResponse.Tasks[i] = tasks[i].ToXmlObject();
                }
            }

            return xmlResponse;
        }

        /// <summary>
        /// Throws InvalidOperationException for a missing or wrongly typed source before writing
        /// anything, so a failed check leaves destination unchanged. The rest copies field for
        /// field.
        /// </summary>
        public static void ConvertXmlObjectToOperationSearchRequest(object source, OperationSearchRequest destination)
        {
            XmlOperationSearchRequest xmlRequest = source as XmlOperationSearchRequest;
            if (xmlRequest == null)
                throw new InvalidOperationException();
            destination.Filter = xmlRequest.Filter;
            destination.PageSize = xmlRequest.PageSize;
            destination.ViewName = xmlRequest.ViewName;
            destination.IncludeTasks = xmlRequest.IncludeTasks;
            // A null or empty TestGuid string leaves destination.TestGuid as it was rather than
            // clearing it. A non-empty string that is not a valid Guid makes new Guid throw
            // FormatException after the earlier fields have already been written.
            if (!string.IsNullOrEmpty(xmlRequest.TestGuid))
            {
                destination.TestGuid = new Guid(xmlRequest.TestGuid);
            }
            destination.Cookie = xmlRequest.Cookie;
        }

        /// <summary>
        /// Follows the same steps as the operation search request, with IncludeOperations in place
        /// of IncludeTasks.
        /// </summary>
        public static void ConvertXmlObjectToTaskSearchRequest(object source, WorkflowTaskSearchRequest destination)
        {
            XmlTaskSearchRequest xmlRequest = source as XmlTaskSearchRequest;
            if (xmlRequest == null)
                throw new InvalidOperationException();
            destination.Filter = xmlRequest.Filter;
            destination.PageSize = xmlRequest.PageSize;
            destination.ViewName = xmlRequest.ViewName;
            destination.IncludeOperations = xmlRequest.IncludeOperations;
            if (!string.IsNullOrEmpty(xmlRequest.TestGuid))
            {
                destination.TestGuid = new Guid(xmlRequest.TestGuid);
            }
            destination.Cookie = xmlRequest.Cookie;
        }

        /// <summary>
        /// Adds the XML parameters into the existing destination.Parameters without clearing it
        /// first, so entries already present stay unless a name repeats. A null Parameters array
        /// adds nothing.
        /// </summary>
        public static void ConvertXmlObjectToExecuteTaskActionRequest(object source, ExecuteTaskActionRequest destination)
        {
            XmlExecuteTaskActionRequest xmlRequest = source as XmlExecuteTaskActionRequest;
            if (xmlRequest == null)
                throw new InvalidOperationException();
            destination.TaskID = xmlRequest.TaskID;
            destination.Action = xmlRequest.Action;
            if (xmlRequest.Parameters != null)
            {
                foreach (XmlActionParameter param in xmlRequest.Parameters)
                {
                    // A parameter without a name cannot serve as a key, so it is dropped.
                    // Assigning through the indexer means a repeated name keeps its last value:
                    // [a=1, (no name)=x, a=2] ends as a single entry a=2.
                    if (param.Name != null)
                    {
                        destination.Parameters[param.Name] = param.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Follows the same steps as the task action request, writing OperationID instead of
        /// TaskID.
        /// </summary>
        public static void ConvertXmlObjectToExecuteOperationActionRequest(object source, ExecuteOperationActionRequest destination)
        {
            XmlExecuteOperationActionRequest xmlRequest = source as XmlExecuteOperationActionRequest;
            if (xmlRequest == null)
                throw new InvalidOperationException();
            destination.OperationID = xmlRequest.OperationID;
            destination.Action = xmlRequest.Action;
            if (xmlRequest.Parameters != null)
            {
                foreach (XmlActionParameter param in xmlRequest.Parameters)
                {
                    if (param.Name != null)
                    {
                        destination.Parameters[param.Name] = param.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Copies filter and page size. TestGuid is parsed only when the string is non-empty, as in
        /// the other search requests.
        /// </summary>
        public static void ConvertXmlObjectToApplicationDataSearchRequest(object source, ApplicationDataSearchRequest destination)
        {
            XmlApplicationDataSearchRequest xmlRequest = source as XmlApplicationDataSearchRequest;
            if (xmlRequest == null)
                throw new InvalidOperationException();

            destination.Filter = xmlRequest.Filter;
            destination.PageSize = xmlRequest.PageSize;
            if (!string.IsNullOrEmpty(xmlRequest.TestGuid))
            {
                destination.TestGuid = new Guid(xmlRequest.TestGuid);
            }
        }

        /// <summary>
        /// Only filter and view name are carried over.
        /// </summary>
        public static void ConvertXmlObjectToAttestationReviewSearchRequest(object source, AttestationReviewSearchRequest destination)
        {
            XmlAttestationReviewSearchRequest xmlRequest = source as XmlAttestationReviewSearchRequest;
            if (xmlRequest == null)
                throw new InvalidOperationException();

            destination.Filter = xmlRequest.Filter;
            destination.ViewName = xmlRequest.ViewName;
        }

        /// <summary>
        /// Rebuilds the application data with ApplicationData.FromXmlObject. TestGuid is parsed
        /// only when its string is non-empty, and an invalid value throws FormatException.
        /// </summary>
        public static void ConvertXmlObjectToSaveApplicationDataRequest(object source, SaveApplicationDataRequest destination)
        {
            XmlSaveApplicationDataRequest xmlRequest = source as XmlSaveApplicationDataRequest;
            if (xmlRequest == null)
                throw new InvalidOperationException();

            destination.ApplicationData = ApplicationData.FromXmlObject(xmlRequest.ApplicationData);

            if (!string.IsNullOrEmpty(xmlRequest.TestGuid))
            {
                destination.TestGuid = new Guid(xmlRequest.TestGuid);
            }
        }

        /// <summary>
        /// Copies the four directly assigned fields, then rebuilds Operation and Task from their
        /// XML forms when present.
        /// </summary>
        public static void ConvertXmlObjectToNotificationTemplatePreviewRequest(object source, NotificationTemplatePreviewRequest destination)
        {
            XmlNotificationTemplatePreviewRequest xmlRequest = source as XmlNotificationTemplatePreviewRequest;
            if (xmlRequest == null)
                throw new InvalidOperationException();

            destination.Type = xmlRequest.Type;
            destination.NotificationConfiguration = xmlRequest.NotificationConfiguration;
            destination.ApprovalRule = xmlRequest.ApprovalRule;
            destination.AttestationReview = xmlRequest.AttestationReview;

            // Both are reset first, so a destination filled earlier does not keep an old Operation
            // or Task when the XML omits one. With both absent in the XML, both end up null.
            destination.Operation = null;
            destination.Task = null;

            if (xmlRequest.Operation != null)
            {
                destination.Operation = Operation.FromXmlObject(xmlRequest.Operation);
            }

            if (xmlRequest.Task != null)
            {
                destination.Task = Task.FromXmlObject(xmlRequest.Task);
            }
        }

        /// <summary>
        /// Copies the review identifier as it is, with no parsing.
        /// </summary>
        public static void ConvertXmlObjectToInitiateReviewRequest(object source, InitiateReviewRequest destination)
        {
            XmlInitiateReviewRequest xmlRequest = source as XmlInitiateReviewRequest;
            if (xmlRequest == null)
                throw new InvalidOperationException();

            destination.AttestationReviewGuid = xmlRequest.AttestationReviewGuid;
        }

        /// <summary>
        /// Replaces rather than merges: both collections are cleared before refilling, so a
        /// destination reused for a second page holds only that page's results. A null XML array
        /// yields an empty collection.
        /// </summary>
        public static void ConvertXmlObjectToOperationSearchResponse(object source, OperationSearchRequest destination)
        {
            XmlOperationSearchResponse xmlResponse = source as XmlOperationSearchResponse;
            if (xmlResponse == null)
                throw new InvalidOperationException();

            OperationCollection operations = destination.Response.Operations;
            operations.Clear();

            if (xmlResponse.Operations != null)
            {
                for (int i = 0; i < xmlResponse.Operations.Length; ++i)
                {
                    operations.Add(Operation.FromXmlObject(xmlResponse.Operations[i]));
                }
            }

            TaskCollection relatedTasks = destination.Response.RelatedTasks;
            relatedTasks.Clear();

            if (xmlResponse.RelatedTasks != null)
            {
                for (int i = 0; i < xmlResponse.RelatedTasks.Length; ++i)
                {
                    // Each related task is rebuilt by Task.FromXmlObject from whatever XML object
                    // class the array element holds.
                    relatedTasks.Add(Task.FromXmlObject(xmlResponse.RelatedTasks[i]));
                }
            }

            destination.Response.Cookie = xmlResponse.Cookie;
            destination.Response.LastPage = xmlResponse.LastPage;

            // Runs last, after operations, related tasks, cookie and last page are all set, so it
            // works on the complete result.
            destination.Response.BuildOperationTaskLinks();
        }

        /// <summary>
        /// Task-side mirror of the method above. It clears and refills Tasks and RelatedOperations,
        /// copies cookie and last page, and then builds the links.
        /// </summary>
        public static void ConvertXmlObjectToTaskSearchResponse(object source, WorkflowTaskSearchRequest destination)
        {
            XmlTaskSearchResponse xmlResponse = source as XmlTaskSearchResponse;
            if (xmlResponse == null)
                throw new InvalidOperationException();

            TaskCollection tasks = destination.Response.Tasks;
            tasks.Clear();

            if (xmlResponse.Tasks != null)
            {
                for (int i = 0; i < xmlResponse.Tasks.Length; ++i)
                {
                    tasks.Add(Task.FromXmlObject(xmlResponse.Tasks[i]));
                }
            }

            OperationCollection relatedOperations = destination.Response.RelatedOperations;
            relatedOperations.Clear();

            if (xmlResponse.RelatedOperations != null)
            {
                for (int i = 0; i < xmlResponse.RelatedOperations.Length; ++i)
                {
                    relatedOperations.Add(Operation.FromXmlObject(xmlResponse.RelatedOperations[i]));
                }
            }

            destination.Response.Cookie = xmlResponse.Cookie;
            destination.Response.LastPage = xmlResponse.LastPage;

            destination.Response.BuildOperationTaskLinks();
        }

        /// <summary>
        /// There is nothing to copy. The method only checks that the source is an
        /// XmlExecuteTaskActionResponse and throws InvalidOperationException otherwise.
        /// </summary>
        public static void ConvertXmlObjectToExecuteTaskActionResponse(object source, ExecuteTaskActionRequest destination)
        {
            XmlExecuteTaskActionResponse xmlResponse = source as XmlExecuteTaskActionResponse;
            if (xmlResponse == null)
                throw new InvalidOperationException();
        }

        /// <summary>
        /// There is nothing to copy. The method only checks that the source is an
        /// XmlExecuteOperationActionResponse and throws InvalidOperationException otherwise.
        /// </summary>
        public static void ConvertXmlObjectToExecuteOperationActionResponse(object source, ExecuteOperationActionRequest destination)
        {
            XmlExecuteOperationActionResponse xmlResponse = source as XmlExecuteOperationActionResponse;
            if (xmlResponse == null)
                throw new InvalidOperationException();
        }

        /// <summary>
        /// Adds each XML entry, rebuilt with ApplicationData.FromXmlObject, to the destination's
        /// collection.
        /// </summary>
        public static void ConvertXmlObjectToApplicationDataSearchResponse(object source, ApplicationDataSearchRequest destination)
        {
            XmlApplicationDataSearchResponse xmlResponse = source as XmlApplicationDataSearchResponse;
            if (xmlResponse == null)
                throw new InvalidOperationException();

            // The collection is not cleared here, so any entries it already holds stay in front of
            // the newly added ones.
            ApplicationDataCollection result = destination.Response.ApplicationDataCollection;
            foreach (var val in xmlResponse.ApplicationDataCollection)
            {
                result.Add(ApplicationData.FromXmlObject(val));
            }
        }

        /// <summary>
        /// Adds the reviews to destination.Response.AttestationReviews as they are, with no
        /// FromXmlObject step, matching the outbound side.
        /// </summary>
        public static void ConvertXmlObjectToAttestationReviewSearchResponse(object source, AttestationReviewSearchRequest destination)
        {
            XmlAttestationReviewSearchResponse xmlResponse = source as XmlAttestationReviewSearchResponse;
            if (xmlResponse == null)
                throw new InvalidOperationException();

            var result = destination.Response.AttestationReviews;
            foreach (var val in xmlResponse.AttestationReviewCollection)
            {
                result.Add(val);
            }
        }

        /// <summary>
        /// A null or empty Guid string leaves destination.Response.Guid untouched. A non-empty
        /// string that does not parse makes new Guid throw FormatException.
        /// </summary>
        public static void ConvertXmlObjectToSaveApplicationDataResponse(object source, SaveApplicationDataRequest destination)
        {
            XmlSaveApplicationDataResponse xmlResponse = source as XmlSaveApplicationDataResponse;
            if (xmlResponse == null)
                throw new InvalidOperationException();

            if (!string.IsNullOrEmpty(xmlResponse.Guid))
            {
                destination.Response.Guid = new Guid(xmlResponse.Guid);
            }
        }

        /// <summary>
        /// Copies the rendered HtmlText into the existing response object.
        /// </summary>
        public static void ConvertXmlObjectToNotificationTemplatePreviewResponse(object source, NotificationTemplatePreviewRequest destination)
        {
            XmlNotificationTemplatePreviewResponse xmlResponse = source as XmlNotificationTemplatePreviewResponse;
            if (xmlResponse == null)
                throw new InvalidOperationException();

            destination.Response.HtmlText = xmlResponse.HtmlText;
        }

        /// <summary>
        /// Tasks are appended to destination.Response.Tasks without clearing it first.
        /// </summary>
        public static void ConvertXmlObjectToInitiateReviewResponse(object source, InitiateReviewRequest destination)
        {
            XmlInitiateReviewResponse xmlResponse = source as XmlInitiateReviewResponse;
            if (xmlResponse == null)
                throw new InvalidOperationException();

            // A null Tasks array, which the outbound side produces for zero tasks, returns early
            // and leaves the response as it was.
            if (xmlResponse.Tasks == null)
                return;

            // The typed foreach casts each object element to XmlGroupMembershipReviewTask, so an
            // element of any other XML task class throws InvalidCastException.
            foreach (XmlGroupMembershipReviewTask val in xmlResponse.Tasks)
            {
                destination.Response.Tasks.Add(GroupMembershipReviewTask.FromXmlObject(val));
            }
        }
        #region Private data

        /// <summary>
        /// Created by the static field initializer before the class is first used; Instance hands
        /// out this one object.
        /// </summary>
        static IRequestTypeProvider _instance = new WorkflowRequestTypeProvider();
        #endregion Private data
    }
}
