namespace SybeTixServer.Common.Services
{
    /// <summary>
    /// This holds string constants, not an enum, because NotificationType is a plain string.
    /// </summary>
    public class NotificationTemplatePreviewType
    {
        /// <summary>
        /// Indicates that the notification template to be tested assumes various settings such as
        /// who will make the request, what object the request is performed on, etc.
        /// </summary>
        public const string ApprovalDefinition = "ApprovalDefinition";

        /// <summary>
        /// Indicates that the notification template to be tested is associated with the workflow object class,
        /// so the built-in objects (<c>$Workflow$</c>, <c>$WorkflowConfig$</c>, <c>$Request$</c>, <c>$Operation$</c>) should be
        /// set up for formatting.
        /// </summary>
        public const string Workflow = "Workflow";
    }
}
