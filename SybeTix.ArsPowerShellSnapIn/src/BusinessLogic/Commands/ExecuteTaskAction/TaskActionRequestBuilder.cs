/*
 * Maps a task action config onto the XML request object sent to the server. It copies the task ID,
 * the action and each name/value parameter, then pairs the result with a serializer resolved from
 * the service locator.
 */
using System.Linq;
using SybeTixServer.XmlObjects;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.ExecuteTaskAction
{
    internal class TaskActionRequestBuilder : ITaskActionRequestBuilder
    {
        private readonly IServiceLocator serviceLocator;

        public TaskActionRequestBuilder(IServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
        }

        #region ITaskActionRequestBuilder Members

        public ITaskActionRequest CreateRequest(ITaskActionConfig config)
        {
            var xmlRequest = new XmlExecuteTaskActionRequest
                             {
                                 TaskID = config.TaskID,
                                 Action = config.Action,
                             };

            // Each config parameter becomes one XmlActionParameter, in the same order. For
            // example, a config holding only a reason gives an array of length one.
            XmlActionParameter[] xmlParameters = 
                config.Parameters
                    .Select(p => new XmlActionParameter
                                 {
                                     Name = p.Name, 
                                     Value = p.Value
                                 })
                    .ToArray();

            // An empty array is replaced by null, so a request without parameters leaves
            // Parameters unset instead of holding a zero-length array.
            xmlRequest.Parameters = (xmlParameters.Length > 0) ? xmlParameters : null;

            // A serializer is resolved from the locator each time a request is built.
            return new TaskActionRequest(
                xmlRequest,
                serviceLocator.Resolve<ITaskActionRequestSerializer>());
        }

        #endregion
    }
}
