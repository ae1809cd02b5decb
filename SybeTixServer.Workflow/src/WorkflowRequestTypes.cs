using System;

namespace SybeTixServer.Common.Services
{
	/// <summary>
	/// Defines values for request type, which is a call attribute specified
	/// in a call to the Workflow Service Web API.
	/// </summary>
	public static class RequestTypes
	{
		/// <summary>
		/// Values travel as the request type call attribute, so changing a string breaks callers
		/// that still send the old value.
		/// </summary>
		public const String OperationSearch = "OperationSearch";
		public const String WorkflowTaskSearch = "WorkflowTaskSearch";
        // Undocumented, intended for internal use
		public const String ExecuteOperationAction = "ExecuteOperationAction";
		public const String ExecuteTaskAction = "ExecuteTaskAction";
        public const String ApplicationDataSearch = "ApplicationDataSearch";
        public const String NotificationTemplatePreview = "NotificationTemplatePreview";

        // Undocumented request types

		public const String SaveApplicationData = "SaveApplicationData";
        /// <summary>
        /// Still part of the undocumented group above.
        /// </summary>
        public const String InitiateReview = "InitiateReview";
        public const String AttestationReviewSearch = "AttestationReviewSearch";
    }
}
