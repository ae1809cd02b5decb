/*
 * Wires the management history, operation search, task search, filter and task action components
 * into a Unity container by pairing each interface with its concrete class through the
 * RegisterSingleton extension. Configure is the only entry point: the caller passes a container
 * and an interception switch, and gets the same container back, now carrying these mappings.
 * Interface mappings all forward the same enableInterception value, so a single flag decides
 * interception for the whole group. The two error handler classes are registered separately by
 * their own type.
 */
using Microsoft.Practices.Unity;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.ExecuteTaskAction;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.OperationSearch;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.TaskSearch;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Configuration;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.ErrorHandlers;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Requests;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Responses;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.SearchFilters;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks;

namespace SybeTix.ArsPowerShellSnapIn.Configuration
{
    /// <summary>
    /// Static holder for the management history registrations; it keeps no state of its own, so its
    /// only effect is on the container handed to Configure.
    /// </summary>
    internal static class ManagementHistoryConfiguration
    {
        /// <summary>
        /// Adds every mapping to the given container and returns that same instance, so a caller
        /// can chain it with other configuration steps; enableInterception is not read here, only
        /// passed on to each interface registration.
        /// </summary>
        public static IUnityContainer Configure(IUnityContainer container, bool enableInterception)
        {
            container.RegisterSingleton<IOperationSearchConfigBuilder, OperationSearchConfigBuilder>(enableInterception);
            container.RegisterSingleton<IOperationSearcher, OperationSearcher>(enableInterception);
            container.RegisterSingleton<IOperationsWriter, OperationsWriter>(enableInterception);
            container.RegisterSingleton<IOperationWriter, OperationWriter>(enableInterception);
            container.RegisterSingleton<IOperationSearchRequestBuilder, OperationSearchRequestBuilder>(enableInterception);
            container.RegisterSingleton<IOperationSequenceFactory, OperationSequenceFactory>(enableInterception);
            container.RegisterSingleton<IOperationReader, OperationReader>(enableInterception);
            container.RegisterSingleton<IOperationSearchResponseBuilder, OperationSearchResponseBuilder>(enableInterception);
            container.RegisterSingleton<IOperationSearchResponseParser, OperationSearchResponseParser>(enableInterception);
            container.RegisterSingleton<IOperationBuilder, OperationBuilder>(enableInterception);
            container.RegisterSingleton<IOperationListBuilder, OperationListBuilder>(enableInterception);
            container.RegisterSingleton<IOperationRequestBuilder, OperationRequestBuilder>(enableInterception);
            // Builders for the pieces an operation result is assembled from, plus the converters
            // for operation type and status values.
            container.RegisterSingleton<IObjectInformationBuilder, ObjectInformationBuilder>(enableInterception);
            container.RegisterSingleton<IObjectInformationListBuilder, ObjectInformationListBuilder>(enableInterception);
            container.RegisterSingleton<IOperationTypeConverter, OperationTypeConverter>(enableInterception);
            container.RegisterSingleton<IOperationStatusConverter, OperationStatusConverter>(enableInterception);
            // Attribute change and control info builders come in list and single-item pairs, both
            // registered so each can be resolved through its own interface.
            container.RegisterSingleton<IAttributeChangeInfoListBuilder, AttributeChangeInfoListBuilder>(enableInterception);
            container.RegisterSingleton<IAttributeChangeInfoBuilder, AttributeChangeInfoBuilder>(enableInterception);
            container.RegisterSingleton<IControlInfoListBuilder, ControlInfoListBuilder>(enableInterception);
            container.RegisterSingleton<IControlInfoBuilder, ControlInfoBuilder>(enableInterception);
            // The operation UI builder closes the operation group; task search registrations
            // follow the same layout of config, searcher, writers, request, reader, response and
            // converters.
            container.RegisterSingleton<IOperationUIBuilder, OperationUIBuilder>(enableInterception);
            container.RegisterSingleton<ITaskSearchConfigBuilder, TaskSearchConfigBuilder>(enableInterception);
            container.RegisterSingleton<ITaskSearcher, TaskSearcher>(enableInterception);
            container.RegisterSingleton<ITaskSequenceWriter, TaskSequenceWriter>(enableInterception);
            container.RegisterSingleton<ITaskSearchRequestBuilder, TaskSearchRequestBuilder>(enableInterception);
            container.RegisterSingleton<ITaskSequenceFactory, TaskSequenceFactory>(enableInterception);
            container.RegisterSingleton<ITaskSequenceWriter, TaskSequenceWriter>(enableInterception);
            container.RegisterSingleton<ITaskWriter, TaskWriter>(enableInterception);
            container.RegisterSingleton<ITaskFilterBuilder, TaskFilterBuilder>(enableInterception);
            container.RegisterSingleton<ITaskReader, TaskReader>(enableInterception);
            container.RegisterSingleton<ITaskSearchResponseBuilder, TaskSearchResponseBuilder>(enableInterception);
            container.RegisterSingleton<ITaskSearchResponseParser, TaskSearchResponseParser>(enableInterception);
            container.RegisterSingleton<ITaskListBuilder, TaskListBuilder>(enableInterception);
            container.RegisterSingleton<ITaskBuilder, TaskBuilder>(enableInterception);
            container.RegisterSingleton<ITaskStatusConverter, TaskStatusConverter>(enableInterception);
            container.RegisterSingleton<ITaskTypeConverter, TaskTypeConverter>(enableInterception);
            container.RegisterSingleton<ITaskUIBuilder, TaskUIBuilder>(enableInterception);
            // Object identity builders sit with the task group but use the same list and
            // single-item pairing as the attribute change builders above.
            container.RegisterSingleton<IObjectIdentityListBuilder, ObjectIdentityListBuilder>(enableInterception);
            container.RegisterSingleton<IObjectIdentityBuilder, ObjectIdentityBuilder>(enableInterception);
            // Search filter pieces: attribute value constraint and date interval builders, filter
            // factories and the filter aggregator, then separate operation and task filter
            // builders and factories.
            container.RegisterSingleton<IAttributeValueConstraintBuilder, AttributeValueConstraintBuilder>(enableInterception);
            container.RegisterSingleton<IAttributeValueConstraintListBuilder, AttributeValueConstraintListBuilder>(enableInterception);
            container.RegisterSingleton<IDateIntervalBuilder, DateIntervalBuilder>(enableInterception);
            container.RegisterSingleton<IOperationSearchFilterBuilder, OperationSearchFilterBuilder>(enableInterception);
            container.RegisterSingleton<IComplexFilterFactory, ComplexFilterFactory>(enableInterception);
            container.RegisterSingleton<IFilterFactory, FilterFactory>(enableInterception);
            container.RegisterSingleton<IFilterAggregator, FilterAggregator>(enableInterception);
            container.RegisterSingleton<IAttributeConstraintFilterFactory, AttributeConstraintFilterFactory>(enableInterception);
            container.RegisterSingleton<IOperationFilterFactory, OperationFilterFactory>(enableInterception);
            container.RegisterSingleton<ITaskSearchFilterBuilder, TaskSearchFilterBuilder>(enableInterception);
            container.RegisterSingleton<ITaskFilterFactory, TaskFilterFactory>(enableInterception);
            // Service configuration and the task action chain: config builder, runner, validator,
            // lookup, converter, request builder and request serializer.
            container.RegisterSingleton<IServiceConfiguration, ServiceConfiguration>(enableInterception);
            container.RegisterSingleton<ITaskActionConfigBuilder, TaskActionConfigBuilder>(enableInterception);
            container.RegisterSingleton<ITaskActionRunner, TaskActionRunner>(enableInterception);
            container.RegisterSingleton<ITaskActionValidator, TaskActionValidator>(enableInterception);
            container.RegisterSingleton<ITaskLookup, TaskLookup>(enableInterception);
            container.RegisterSingleton<ITaskActionConverter, TaskActionConverter>(enableInterception);
            container.RegisterSingleton<ITaskActionRequestBuilder, TaskActionRequestBuilder>(enableInterception);
            container.RegisterSingleton<ITaskActionRequestSerializer, TaskActionRequestSerializer>(enableInterception);
            // Workflow definition builder and XML object serializer, registered with the same
            // interception flag as the task action types.
            container.RegisterSingleton<IWorkflowDefinitionBuilder, WorkflowDefinitionBuilder>(enableInterception);
            container.RegisterSingleton<IXmlObjectSerializer, XmlObjectSerializer>(enableInterception);
            // Both error handlers are registered by their concrete class with no interface and
            // without the enableInterception argument, so code that needs them must ask the
            // container for these class types directly.
            container.RegisterSingleton<TaskActionErrorHandler>();
            container.RegisterSingleton<ManagementHistorySearchErrorHandler>();
            // Handing back the container passed in, rather than a new one, keeps every earlier
            // registration on it in place.
            return container;
        }
    }
}
