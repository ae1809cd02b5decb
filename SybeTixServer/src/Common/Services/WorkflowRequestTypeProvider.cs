/*
 * Translates workflow requests and their responses between Request objects and their XML object
 * counterparts, choosing the conversion by the RequestType string. CreateRequest makes an empty
 * request for a name. The four interface conversion methods switch on a request's RequestType,
 * cast it to the concrete request class and call one of the public static converters, which come
 * in four groups: request to XML, response to XML, XML to request and XML to response. The
 * from-XML converters fill an existing destination in place, and the response converters that copy
 * data go through its existing Response member, so that member must be in place before the call.
 * The class keeps no state beyond its one shared instance, so every converter works only on its
 * arguments.
 */
using System;
using System.Collections.Generic;
using SybeTixServer.Common.Services.Configuration;
using SybeTixServer.Common.Services.Configuration.Activities;
using SybeTixServer.Requests;
using SybeTixServer.XmlObjects;

namespace SybeTixServer.Common.Services
{
    /// <summary>
    /// Maps request type names to request objects and converts each kind to and from its XML
    /// object, in both directions, for requests and responses alike. Every kind handled must appear
    /// in the same way in all five switches below.
    /// </summary>
    public class WorkflowRequestTypeProvider : IRequestTypeProvider
    {
        /// <summary>
        /// The constructor is private, so the only instance is the one held in _instance.
        /// </summary>
        private WorkflowRequestTypeProvider()
        {
        }

        /// <summary>
        /// Callers reach the conversions through this interface-typed property, while the static
        /// converter methods below can also be called directly by class name without it.
        /// </summary>
        public static IRequestTypeProvider Instance
        {
            // Returns the same object on every call, since _instance is assigned once by its
            // static initializer and never reassigned.
            get { return _instance; }
        }

        #region IRequestTypeProvider members

        /// <summary>
        /// An unknown name throws InvalidOperationException here, while the conversion switches
        /// below throw NotSupportedException for the same case.
        /// </summary>
        public Request CreateRequest(string requestType)
        {
            // Matching is exact and case-sensitive, and a null requestType matches no case and
            // reaches default. The converters below dispatch on the RequestType of the object
            // returned here, so each new request class must report the same name used in its case.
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
                default:
                    throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Dispatches on the request's own RequestType and returns the converter's result as
        /// object; a null request throws NullReferenceException as soon as RequestType is read.
        /// </summary>
        public object ConvertRequestToXmlObject(Request request)
        {
            // Each case casts the request to its concrete class, so a request whose RequestType
            // string does not match its class throws InvalidCastException rather than
            // NotSupportedException.
            switch(request.RequestType)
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
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// The per-kind converters read from request.Response, not from the request's own fields,
        /// so the Response must already be populated; an empty response still converts, giving null
        /// or empty members as each converter decides.
        /// </summary>
        public object ConvertResponseToXmlObject(Request request)
        {
            switch(request.RequestType)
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
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// The destination must already exist, typically from CreateRequest, because its
        /// RequestType picks the converter and its properties are overwritten in place.
        /// </summary>
        public void ConvertXmlObjectToRequest(object xmlObject, Request destination)
        {
            // The choice comes from destination.RequestType, not from the runtime class of
            // xmlObject; if the two disagree, the per-kind converter's as-cast yields null and it
            // throws InvalidOperationException.
            switch(destination.RequestType)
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
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Mirrors ConvertXmlObjectToRequest but fills the response side. The search converters
        /// clear and refill the response collections, while the others only set scalar members or
        /// just check the XML object's type.
        /// </summary>
        public void ConvertXmlObjectToResponse(object xmlObject, Request destination)
        {
            switch(destination.RequestType)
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
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// ApplicationDataSearch and SaveApplicationData are absent from this list even though
        /// every switch above handles them, so callers that check this list will not offer those
        /// two kinds.
        /// </summary>
        public IList<string> SupportedRequestTypes
        {
            get
            {
                // A new array is built on each call, so changes a caller makes to the returned
                // list do not carry over to later calls.
                return new string[]
                {
                    "OperationSearch",
                    "WorkflowTaskSearch",
                    "ExecuteTaskAction",
                    "ExecuteOperationAction",
                    "NotificationTemplatePreview"
                };
            }
        }

        /// <summary>
        /// These types include nested and polymorphic members that are typed as object, such as
        /// tasks and activity definitions, so the serializer can recognise them. A type missing
        /// here cannot be serialized when it appears in such a member.
        /// </summary>
        public IList<Type> SupportedXmlRequestTypes
        {
            get
            {
                // Besides the XML classes, the list holds configuration types from the
                // Configuration namespaces, which can sit inside the XML objects as they are; any
                // new XML class used by a converter below belongs in this list as well.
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
                    typeof(XmlTaskActionRecord),
                    typeof(XmlChangeHistoryLogFilter),
                    typeof(NotificationConfiguration),
                    typeof(XmlNotificationTemplatePreviewRequest),
                    typeof(XmlNotificationTemplatePreviewResponse),
                    typeof(XmlWorkflowTask),
                    typeof(XmlNotificationTask),
                    typeof(XmlExecutionReport),
                    typeof(XmlOperationActionRecord),
                    typeof(XmlReportOperationFragment),
                    typeof(XmlWorkflowParameterDefinition),
                    typeof(XmlWorkflowParameterDefinitionCollection),
                    typeof(XmlWorkflowParameterValue),
                    typeof(XmlWorkflowParameterValueDefinition),
                    typeof(XmlWorkflowRunParameterDefinition),
                    typeof(XmlWorkflowRunParameterDefinitionCollection),
                    typeof(XmlWorkflowRunParameterValue),
                    typeof(XmlWorkflowRunParameterValueCollection),
                    typeof(ChangeHistoryConfiguration),
                    typeof(XmlApprovalDefinition),
                    typeof(ActivityNotificationConfiguration),
                    typeof(XmlSearchActivityDefinition),
                    typeof(XmlCRUDCreateActivityDefinition),
                    typeof(XmlCRUDDeleteActivityDefinition),
                    typeof(XmlCRUDDeprovisionActivityDefinition),
                    typeof(XmlCRUDUndeprovisionActivityDefinition),
                    typeof(XmlCRUDMoveActivityDefinition),
                    typeof(XmlCRUDUpdateActivityDefinition),
                    typeof(XmlCRUDAddToGroupActivityDefinition),
                    typeof(XmlCRUDRemoveFromGroupActivityDefinition),
                    typeof(AdvancedConditionOperationFilter)
                };
            }
        }

        #endregion IRequestTypeProvider members

        #region Static methods

        // Converting requests to XML objects

        public static object ConvertOperationSearchRequestToXmlObject(OperationSearchRequest request)
        {
            // Copies the five fields one to one, and ConvertXmlObjectToOperationSearchRequest
            // copies the same five back, so a round trip preserves Filter, PageSize, ViewName,
            // IncludeTasks and Cookie unchanged.
            return new XmlOperationSearchRequest()
            {
                Filter = request.Filter,
                PageSize = request.PageSize,
                ViewName = request.ViewName,
                IncludeTasks = request.IncludeTasks,
                Cookie = request.Cookie
            };
        }

        public static object ConvertTaskSearchRequestToXmlObject(WorkflowTaskSearchRequest request)
        {
            // Same shape as the operation search, with IncludeOperations in place of IncludeTasks;
            // a new field must be added here and in ConvertXmlObjectToTaskSearchRequest, or it is
            // lost on a round trip.
            return new XmlTaskSearchRequest()
            {
                Filter = request.Filter,
                PageSize = request.PageSize,
                ViewName = request.ViewName,
                IncludeOperations = request.IncludeOperations,
                Cookie = request.Cookie
            };
        }

        public static object ConvertExecuteTaskActionRequestToXmlObject(ExecuteTaskActionRequest request)
        {
            XmlExecuteTaskActionRequest result = new XmlExecuteTaskActionRequest();
            // TaskID and Action are copied without checks, so null or empty values pass straight
            // through to the XML object.
            result.TaskID = request.TaskID;
            result.Action = request.Action;
            // An empty parameter collection leaves Parameters null, so the XML carries no element
            // at all, and the reverse conversion accepts that null.
            if (request.Parameters.Count > 0)
            {
                // For Parameters {"mode":"fast","note":"x"} the array gets length 2, with entries
                // (mode, fast) and (note, x); i advances once per pair, so every slot is filled
                // exactly once.
                result.Parameters = new XmlActionParameter[request.Parameters.Count];
                int i = 0;
                // Parameters are keyed by name, so each array entry has a distinct name and the
                // entries come out in the collection's enumeration order.
                foreach (System.Collections.Generic.KeyValuePair<string, string> param in request.Parameters)
                {
                    result.Parameters[i] = new XmlActionParameter();
                    result.Parameters[i].Name = param.Key;
                    result.Parameters[i].Value = param.Value;
                    ++i;
                }
            }
            // Attributes stay null when there are none, matching the treatment of parameters
            // above.
            if (request.Attributes.Count > 0)
            {
                // The helper builds the array from the whole collection, and
                // ConvertXmlObjectToExecuteTaskActionRequest uses its counterpart helper to
                // rebuild the collection.
                result.Attributes = RequestSerializationHelpers.ConvertArsAttributeCollectionToXmlObjectArray(request.Attributes);
            }
            return result;
        }

        public static object ConvertExecuteOperationActionRequestToXmlObject(ExecuteOperationActionRequest request)
        {
            // Builds the same parameter array as the task action conversion but carries
            // OperationID instead of TaskID. The loop body is duplicated, so a change to the
            // parameter format must be made in both to-XML converters and both reverse converters.
            XmlExecuteOperationActionRequest result = new XmlExecuteOperationActionRequest();
            result.OperationID = request.OperationID;
            result.Action = request.Action;
            // Same empty rule as for task actions; operation actions carry no attributes.
            if (request.Parameters.Count > 0)
            {
                result.Parameters = new XmlActionParameter[request.Parameters.Count];
                int i = 0;
                foreach (System.Collections.Generic.KeyValuePair<string, string> param in request.Parameters)
                {
                    result.Parameters[i] = new XmlActionParameter();
                    result.Parameters[i].Name = param.Key;
                    result.Parameters[i].Value = param.Value;
                    ++i;
                }
            }
            return result;
        }

        public static object ConvertApplicationDataSearchRequestToXmlObject(ApplicationDataSearchRequest request)
        {
            // Only Filter and PageSize travel for application data searches; there is no view
            // name, cookie or include flag as in the other two searches.
            return new XmlApplicationDataSearchRequest()
            {
                Filter = request.Filter,
                PageSize = request.PageSize
            };
        }

        public static object ConvertSaveApplicationDataRequestToXmlObject(SaveApplicationDataRequest request)
        {
            // ApplicationData goes through its own ToXmlObject, and
            // ConvertXmlObjectToSaveApplicationDataRequest reverses that with
            // ApplicationData.FromXmlObject.
            return new XmlSaveApplicationDataRequest
            {
                ApplicationData = request.ApplicationData.ToXmlObject(),
            };
        }

        public static object ConvertNotificationTemplatePreviewRequestToXmlObject(NotificationTemplatePreviewRequest request)
        {
            XmlNotificationTemplatePreviewRequest result = new XmlNotificationTemplatePreviewRequest();
            // Null sub-objects stay null in the XML instead of being converted, since ToXmlObject
            // cannot be called on them.
            if (request.ApprovalDefinition != null)
            {
                result.ApprovalDefinition = request.ApprovalDefinition.ToXmlObject();
            }
            // Passed through as the same object with no ToXmlObject step, here and in the reverse
            // converter alike.
            result.NotificationConfiguration = request.NotificationConfiguration;
            result.Format = request.Format;
            result.ApprovalByLinks = request.ApprovalByLinks;
            // The names differ between the two sides: IsSingleTitle maps to SingleMessage and
            // IsMultiBody to MultiMessage. The reverse converter uses the same pairing, so both
            // places must change together.
            result.SingleMessage = request.IsSingleTitle;
            result.MultiMessage = request.IsMultiBody;
            result.TasksCount = request.TasksCount;
            if (request.Operation != null)
            {
                result.Operation = request.Operation.ToXmlObject();
            }
            if (request.Task != null)
            {
                result.Task = request.Task.ToXmlObject();
            }
            // A null OperationTasks stays null, while an empty one becomes an empty array, so the
            // reverse conversion can tell the two apart.
            if (request.OperationTasks != null)
            {
                List<object> operationTasks = new List<object>();
                // Tasks are converted in collection order, so an operation with three tasks yields
                // a three-element object array in the same order.
                foreach (Task task in request.OperationTasks)
                {
                    operationTasks.Add(task.ToXmlObject());
                }
                result.OperationTasks = operationTasks.ToArray();
            }
            // The remaining four scalar members are copied as they are, and the reverse converter
            // copies the same four back unconditionally.
            result.CurrentWorkflowTaskGuid = request.CurrentWorkflowTaskGuid;
            result.ContextFlags = request.ContextFlags;
            result.ReportAttached = request.ReportAttached;
            result.WiUrl = request.WiUrl;
            return result;
        }

        // Converting responses to XML objects

        public static object ConvertOperationSearchResponseToXmlObject(OperationSearchRequest request)
        {
            XmlOperationSearchResponse result = new XmlOperationSearchResponse();

            // Reads request.Response directly, so Response and both of its collections must be
            // non-null. Count and the indexer are used instead of foreach, so each array slot
            // matches the same index in the collection.
            OperationCollection operations = request.Response.Operations;
            // Empty collections leave the arrays null rather than zero-length, and the reverse
            // conversion treats null as empty.
            if (operations.Count > 0)
            {
                result.Operations = new XmlOperation[operations.Count];
                for (int i = 0; i < result.Operations.Length; ++i)
                {
                    result.Operations[i] = operations[i].ToXmlObject();
                }
            }
            TaskCollection relatedTasks = request.Response.RelatedTasks;
            if (relatedTasks.Count > 0)
            {
                // RelatedTasks is an object array rather than a typed one, so each element keeps
                // whatever XML class ToXmlObject returns for that task.
                result.RelatedTasks = new object[relatedTasks.Count];
                for (int i = 0; i < result.RelatedTasks.Length; ++i)
                {
                    result.RelatedTasks[i] = relatedTasks[i].ToXmlObject();
                }
            }
            // Cookie and LastPage are copied even when both collections are empty, so an empty
            // page still carries both values.
            result.Cookie = request.Response.Cookie;
            result.LastPage = request.Response.LastPage;

            return result;
        }

        public static object ConvertTaskSearchResponseToXmlObject(WorkflowTaskSearchRequest request)
        {
            XmlTaskSearchResponse result = new XmlTaskSearchResponse();

            // Mirrors the operation search response with the roles swapped: tasks form the object
            // array and operations the related typed array, and both stay null when empty.
            TaskCollection tasks = request.Response.Tasks;
            if (tasks.Count > 0)
            {
                result.Tasks = new object[tasks.Count];
                for (int i = 0; i < result.Tasks.Length; ++i)
                {
                    result.Tasks[i] = tasks[i].ToXmlObject();
                }
            }
            OperationCollection operations = request.Response.RelatedOperations;
            if (operations.Count > 0)
            {
                result.RelatedOperations = new XmlOperation[operations.Count];
                for (int i = 0; i < result.RelatedOperations.Length; ++i)
                {
                    result.RelatedOperations[i] = operations[i].ToXmlObject();
                }
            }
            result.Cookie = request.Response.Cookie;
            result.LastPage = request.Response.LastPage;

            return result;
        }

        public static object ConvertExecuteTaskActionResponseToXmlObject(ExecuteTaskActionRequest request)
        {
            // The response carries no data, so an empty XML object is returned. The request
            // argument is not read, and the reverse converter only checks the type.
            XmlExecuteTaskActionResponse result = new XmlExecuteTaskActionResponse();
            return result;
        }

        public static object ConvertExecuteOperationActionResponseToXmlObject(ExecuteOperationActionRequest request)
        {
            // As with the task action response, nothing is copied, and a new non-null object is
            // returned whatever state the request is in.
            XmlExecuteOperationActionResponse result = new XmlExecuteOperationActionResponse();
            return result;
        }

        public static object ConvertApplicationDataSearchResponseToXmlObject(ApplicationDataSearchRequest request)
        {
            XmlApplicationDataSearchResponse result = new XmlApplicationDataSearchResponse();
            // Unlike the other responses, this always writes an array, which is zero-length when
            // the collection is empty.
            result.ApplicationDataCollection = new XmlApplicationData[request.Response.ApplicationDataCollection.Count];
            // The loop indexes both sides with i, so for a collection of three items, slots 0 to 2
            // are filled in order.
            for (int i = 0; i < request.Response.ApplicationDataCollection.Count; ++i)
            {
                result.ApplicationDataCollection[i] = request.Response.ApplicationDataCollection[i].ToXmlObject();
            }
            return result;
        }

        /// <summary>
        /// The Guid is written in its default string form, for example
        /// "00000000-0000-0000-0000-000000000000" for an unset value, so the reverse parse always
        /// succeeds on it.
        /// </summary>
        public static object ConvertSaveApplicationDataResponseToXmlObject(SaveApplicationDataRequest request)
        {
            return new XmlSaveApplicationDataResponse
            {
                Guid = request.Response.Guid.ToString()
            };
        }

        public static object ConvertNotificationTemplatePreviewResponseToXmlObject(NotificationTemplatePreviewRequest request)
        {
            // The three strings are copied without checks, so nulls pass through;
            // ConvertXmlObjectToNotificationTemplatePreviewResponse copies the same three back.
            return new XmlNotificationTemplatePreviewResponse { HtmlText = request.Response.HtmlText, ReplyApproveIntro = request.Response.ReplyApproveIntro, ReplyRejectIntro = request.Response.ReplyRejectIntro };
        }

        // Converting XML objects to requests

        public static void ConvertXmlObjectToOperationSearchRequest(object source, OperationSearchRequest destination)
        {
            // The as-cast makes a null source and a source of the wrong XML class fail the same
            // way, with InvalidOperationException; every from-XML converter below follows this
            // pattern.
            XmlOperationSearchRequest xmlObject = source as XmlOperationSearchRequest;
            if (xmlObject == null)
            {
                throw new InvalidOperationException();
            }
            // Every field is overwritten, even with null, so values already in destination are
            // replaced, not merged.
            destination.Filter = xmlObject.Filter;
            destination.PageSize = xmlObject.PageSize;
            destination.ViewName = xmlObject.ViewName;
            destination.IncludeTasks = xmlObject.IncludeTasks;
            destination.Cookie = xmlObject.Cookie;
        }

        public static void ConvertXmlObjectToTaskSearchRequest(object source, WorkflowTaskSearchRequest destination)
        {
            XmlTaskSearchRequest xmlObject = source as XmlTaskSearchRequest;
            if (xmlObject == null)
            {
                throw new InvalidOperationException();
            }
            // Same five-field overwrite as the operation search request, with IncludeOperations in
            // place of IncludeTasks.
            destination.Filter = xmlObject.Filter;
            destination.PageSize = xmlObject.PageSize;
            destination.ViewName = xmlObject.ViewName;
            destination.IncludeOperations = xmlObject.IncludeOperations;
            destination.Cookie = xmlObject.Cookie;
        }

        public static void ConvertXmlObjectToExecuteTaskActionRequest(object source, ExecuteTaskActionRequest destination)
        {
            XmlExecuteTaskActionRequest xmlObject = source as XmlExecuteTaskActionRequest;
            if (xmlObject == null)
            {
                throw new InvalidOperationException();
            }
            // TaskID and Action are overwritten. Parameters is filled into the existing collection
            // without being cleared first, so entries already in destination under other names
            // remain.
            destination.TaskID = xmlObject.TaskID;
            destination.Action = xmlObject.Action;
            if (xmlObject.Parameters != null)
            {
                // For entries (x,1), (null,2), (x,3), the loop skips the null name and leaves x
                // set to 3.
                foreach (XmlActionParameter param in xmlObject.Parameters)
                {
                    if (param.Name != null)
                    {
                        // Entries with a null name are skipped. When a name repeats, the later
                        // value overwrites the earlier one in the dictionary.
                        destination.Parameters[param.Name] = param.Value;
                    }
                }
            }
            // This runs even when Attributes is null, so the helper has to accept a null source.
            RequestSerializationHelpers.ConvertXmlObjectArrayToArsAttributeCollection(
                xmlObject.Attributes, destination.Attributes);
        }

        public static void ConvertXmlObjectToExecuteOperationActionRequest(object source, ExecuteOperationActionRequest destination)
        {
            XmlExecuteOperationActionRequest xmlObject = source as XmlExecuteOperationActionRequest;
            if (xmlObject == null)
            {
                throw new InvalidOperationException();
            }
            // Same rules as the task action request: scalar fields are overwritten and parameters
            // are merged by name, with null names skipped; there is no attribute step.
            destination.OperationID = xmlObject.OperationID;
            destination.Action = xmlObject.Action;
            if (xmlObject.Parameters != null)
            {
                foreach (XmlActionParameter param in xmlObject.Parameters)
                {
                    if (param.Name != null)
                    {
                        destination.Parameters[param.Name] = param.Value;
                    }
                }
            }
        }

        public static void ConvertXmlObjectToApplicationDataSearchRequest(object source, ApplicationDataSearchRequest destination)
        {
            XmlApplicationDataSearchRequest xmlObject = source as XmlApplicationDataSearchRequest;
            if (xmlObject == null)
            {
                throw new InvalidOperationException();
            }
            // Only these two fields exist on both sides, so nothing else in destination is
            // touched.
            destination.Filter = xmlObject.Filter;
            destination.PageSize = xmlObject.PageSize;
        }

        public static void ConvertXmlObjectToSaveApplicationDataRequest(object source, SaveApplicationDataRequest destination)
        {
            XmlSaveApplicationDataRequest xmlObject = source as XmlSaveApplicationDataRequest;
            if (xmlObject == null)
            {
                throw new InvalidOperationException();
            }
            // The whole ApplicationData object is replaced by the one FromXmlObject builds, the
            // inverse of the ToXmlObject call in ConvertSaveApplicationDataRequestToXmlObject.
            destination.ApplicationData = ApplicationData.FromXmlObject(xmlObject.ApplicationData);
        }

        public static void ConvertXmlObjectToNotificationTemplatePreviewRequest(object source, NotificationTemplatePreviewRequest destination)
        {
            XmlNotificationTemplatePreviewRequest xmlObject = source as XmlNotificationTemplatePreviewRequest;
            if (xmlObject == null)
            {
                throw new InvalidOperationException();
            }

            // Passed through as the same object, matching the to-XML side, with no conversion.
            destination.NotificationConfiguration = xmlObject.NotificationConfiguration;

            // ApprovalDefinition comes in as a loosely typed member, so any object other than
            // XmlApprovalDefinition is ignored and the destination's existing value is kept.
            XmlApprovalDefinition approvalDefinition = xmlObject.ApprovalDefinition as XmlApprovalDefinition;
            if (approvalDefinition != null)
            {
                destination.ApprovalDefinition = Configuration.ApprovalDefinition.FromXmlObject(approvalDefinition);
            }

            // Operation and Task are reset so that values left from an earlier use of the
            // destination do not remain when the XML omits them.
            destination.Operation = null;
            destination.Task = null;
            // These scalars are always overwritten, in contrast to ApprovalDefinition and
            // OperationTasks, which keep their previous values when the XML lacks them.
            destination.Format = xmlObject.Format;
            destination.ApprovalByLinks = xmlObject.ApprovalByLinks;
            destination.IsSingleTitle = xmlObject.SingleMessage;
            destination.IsMultiBody = xmlObject.MultiMessage;
            destination.TasksCount = xmlObject.TasksCount;
            if (xmlObject.Operation != null)
            {
                // Operation.FromXmlObject is called only for a non-null member, so an omitted
                // operation leaves the null set above.
                destination.Operation = Operation.FromXmlObject(xmlObject.Operation);
            }
            if (xmlObject.Task != null)
            {
                destination.Task = Task.FromXmlObject(xmlObject.Task);
            }
            // When OperationTasks is absent, the destination's existing collection is left
            // untouched instead of being cleared.
            if (xmlObject.OperationTasks != null)
            {
                // An empty array yields a new, empty collection. The old collection object is
                // dropped rather than cleared, so anything else holding it is unaffected.
                destination.OperationTasks = new TaskCollection();
                foreach (object task in xmlObject.OperationTasks)
                {
                    destination.OperationTasks.Add(Task.FromXmlObject(task));
                }
            }
            // The same four trailing scalars as on the to-XML side are copied back
            // unconditionally.
            destination.CurrentWorkflowTaskGuid = xmlObject.CurrentWorkflowTaskGuid;
            destination.ContextFlags = xmlObject.ContextFlags;
            destination.ReportAttached = xmlObject.ReportAttached;
            destination.WiUrl = xmlObject.WiUrl;
        }

        // Converting XML objects to responses

        public static void ConvertXmlObjectToOperationSearchResponse(object source, OperationSearchRequest destination)
        {
            XmlOperationSearchResponse xmlObject = source as XmlOperationSearchResponse;
            if (xmlObject == null)
            {
                throw new InvalidOperationException();
            }

            // The collections are taken from the existing Response, so destination.Response must
            // already exist; this converter never assigns a new Response.
            OperationCollection operations = destination.Response.Operations;
            // The collections are cleared before filling, so converting into a reused destination
            // replaces its contents rather than appending to them.
            operations.Clear();
            if (xmlObject.Operations != null)
            {
                for (int i = 0; i < xmlObject.Operations.Length; ++i)
                {
                    // A null array and an empty array both leave the collection empty after the
                    // Clear above.
                    operations.Add(Operation.FromXmlObject(xmlObject.Operations[i]));
                }
            }
            TaskCollection relatedTasks = destination.Response.RelatedTasks;
            relatedTasks.Clear();
            if (xmlObject.RelatedTasks != null)
            {
                for (int i = 0; i < xmlObject.RelatedTasks.Length; ++i)
                {
                    // Task.FromXmlObject takes object, matching the object array on the to-XML
                    // side, so each element is rebuilt from whatever XML class it holds.
                    relatedTasks.Add(Task.FromXmlObject(xmlObject.RelatedTasks[i]));
                }
            }
            destination.Response.Cookie = xmlObject.Cookie;
            destination.Response.LastPage = xmlObject.LastPage;

            // This must run after both collections are filled, so that the operations and tasks
            // can be linked to one another.
            destination.Response.BuildOperationTaskLinks();
        }

        public static void ConvertXmlObjectToTaskSearchResponse(object source, WorkflowTaskSearchRequest destination)
        {
            XmlTaskSearchResponse xmlObject = source as XmlTaskSearchResponse;
            if (xmlObject == null)
            {
                throw new InvalidOperationException();
            }

            // Clears and refills tasks and related operations in the same way as the operation
            // search response, so repeated conversion into one destination leaves only the latest
            // contents.
            TaskCollection tasks = destination.Response.Tasks;
            tasks.Clear();
            if (xmlObject.Tasks != null)
            {
                for (int i = 0; i < xmlObject.Tasks.Length; ++i)
                {
                    tasks.Add(Task.FromXmlObject(xmlObject.Tasks[i]));
                }
            }
            OperationCollection operations = destination.Response.RelatedOperations;
            operations.Clear();
            if (xmlObject.RelatedOperations != null)
            {
                for (int i = 0; i < xmlObject.RelatedOperations.Length; ++i)
                {
                    operations.Add(Operation.FromXmlObject(xmlObject.RelatedOperations[i]));
                }
            }
            destination.Response.Cookie = xmlObject.Cookie;
            destination.Response.LastPage = xmlObject.LastPage;

            // Called last, once both collections hold the new contents, as in the operation search
            // response.
            destination.Response.BuildOperationTaskLinks();
        }

        public static void ConvertXmlObjectToExecuteTaskActionResponse(object source, ExecuteTaskActionRequest destination)
        {
            // Only the type is checked, and destination is left unchanged because this response
            // has no fields.
            XmlExecuteTaskActionResponse xmlObject = source as XmlExecuteTaskActionResponse;
            if (xmlObject == null)
            {
                throw new InvalidOperationException();
            }
        }

        public static void ConvertXmlObjectToExecuteOperationActionResponse(object source, ExecuteOperationActionRequest destination)
        {
            // Only the type is checked here too, so a null or wrongly typed source still throws
            // even though no data is read.
            XmlExecuteOperationActionResponse xmlObject = source as XmlExecuteOperationActionResponse;
            if (xmlObject == null)
            {
                throw new InvalidOperationException();
            }
        }

        public static void ConvertXmlObjectToApplicationDataSearchResponse(object source, ApplicationDataSearchRequest destination)
        {
            XmlApplicationDataSearchResponse xmlObject = source as XmlApplicationDataSearchResponse;
            if (xmlObject == null)
            {
                throw new InvalidOperationException();
            }
            // The collection comes from the existing Response, so destination.Response must be
            // non-null; items are added in array order.
            ApplicationDataCollection applicationDataCollection = destination.Response.ApplicationDataCollection;
            // The collection is neither cleared nor null-checked first: items are appended, and a
            // null array throws NullReferenceException.
            foreach (XmlApplicationData param in xmlObject.ApplicationDataCollection)
            {
                applicationDataCollection.Add(ApplicationData.FromXmlObject(param));
            }
        }

        public static void ConvertXmlObjectToSaveApplicationDataResponse(object source, SaveApplicationDataRequest destination)
        {
            XmlSaveApplicationDataResponse xmlObject = source as XmlSaveApplicationDataResponse;
            if (xmlObject == null)
            {
                throw new InvalidOperationException();
            }
            // A missing or empty guid leaves the response's Guid unchanged. A malformed string
            // throws FormatException.
            if (!string.IsNullOrEmpty(xmlObject.Guid))
            {
                // The Guid(string) constructor accepts the format Guid.ToString produces, so a
                // value written by ConvertSaveApplicationDataResponseToXmlObject parses back to
                // the same Guid.
                destination.Response.Guid = new Guid(xmlObject.Guid);
            }
        }

        public static void ConvertXmlObjectToNotificationTemplatePreviewResponse(object source, NotificationTemplatePreviewRequest destination)
        {
            XmlNotificationTemplatePreviewResponse xmlObject = source as XmlNotificationTemplatePreviewResponse;
            if (xmlObject == null)
            {
                throw new InvalidOperationException();
            }
            // All three strings are overwritten, even with null, mirroring the to-XML copy.
            destination.Response.HtmlText = xmlObject.HtmlText;
            destination.Response.ReplyApproveIntro = xmlObject.ReplyApproveIntro;
            destination.Response.ReplyRejectIntro = xmlObject.ReplyRejectIntro;
        }
        #endregion Static methods

        #region Data

        /// <summary>
        /// Set by a static field initializer, so it exists before Instance can return it; the class
        /// has no other state, so all callers share this one instance.
        /// </summary>
        private static IRequestTypeProvider _instance = new WorkflowRequestTypeProvider();

        #endregion Data
    }
}
