namespace SybeTixServer.Workflow
{
   using System;

   using SybeTixServer.Workflow.Configuration;

   using SybeTixServer.Requests;

   /// <summary>
   /// Request to see how notification template look like with values(or no value) passed. Errors in
   /// the notification template are reported also.
   /// </summary>
   public class NotificationTemplatePreviewRequest : Request
   {
      /// <summary>
      /// Internal, so instances come from Create.
      /// </summary>
      internal NotificationTemplatePreviewRequest() : base("NotificationTemplatePreview")
      {
      }

      /// <summary>
      /// It must return an instance of Response that will be used in the subsequent Execute call
      /// on the Request.
      /// </summary>
      protected sealed override SybeTixServer.Requests.Response GetResponse()
      {
         // Sealed, so a derived request type cannot substitute another response object.
         return this._response;
      }

      /// <summary>
      /// Gets the Response.
      /// </summary>
      public NotificationTemplatePreviewResponse Response
      {
         get { return this._response; }
      }

      /// <summary>
      /// Creates a new instance of NotificationTemplatePreviewRequest.
      /// </summary>
      public static new NotificationTemplatePreviewRequest Create()
      {
         // Constructs directly rather than through the named base factory.
         return new NotificationTemplatePreviewRequest();
      }

      /// <summary>
      /// Notification config to see preview
      /// </summary>
      public NotificationConfiguration NotificationConfiguration
      {
         get { return this._notificationConfig; }
         set { this._notificationConfig = value; }
      }

      /// <summary>
      /// Approval rule to be tested.
      /// If the Operation and Task is to used to resolve values in the HTML text it is possible that 
      /// the appropriate data was not loaded from config store. Passing the appropriate ApprovalRule or AttestationReview
      /// object will allow service to access those values
      /// </summary>
      public ApprovalRule ApprovalRule
      {
         get { return this._approvalRule; }
         set { this._approvalRule = value; }
      }

      /// <summary>
      /// AttestationReview to be tested.
      /// If the Operation and Task is to used to resolve values in the HTML text it is possible that 
      /// the appropriate data was not loaded from config store. Passing the appropriate ApprovalRule or AttestationReview
      /// object will allow service to access those values
      /// </summary>
      public AttestationReview AttestationReview
      {
         get { return this._attestationReview; }
         set { this._attestationReview = value; }
      }

      /// <summary>
      /// Selects which context the preview uses. The expected values are the
      /// NotificationTemplatePreviewType constants.
      /// </summary>
      public string Type
      {
         get { return this._type; }
         set { this._type = value; }
      }

      /// <summary>
      /// Operation to be tested.
      /// </summary>
      public Operation Operation
      {
         get { return this._operation; }
         set { this._operation = value; }
      }

      /// <summary>
      /// Task to be tested.
      /// </summary>
      public Task Task
      {
         get { return this._task; }
         set { this._task = value; }
      }

      NotificationConfiguration _notificationConfig;
      ApprovalRule _approvalRule;
      AttestationReview _attestationReview;
      /// <summary>
      /// ApprovalRule is the default, so previews for an attestation review must set Type
      /// explicitly.
      /// </summary>
      string _type = NotificationTemplatePreviewType.ApprovalRule;
      Operation _operation;
      Task _task;

      /// <summary>
      /// Allocated together with the request. GetResponse hands back this same instance.
      /// </summary>
      readonly NotificationTemplatePreviewResponse _response = new NotificationTemplatePreviewResponse();
   }

   /// <summary>
   /// Named values for NotificationTemplatePreviewRequest.Type.
   /// </summary>
   public class NotificationTemplatePreviewType
   {
      public const string ApprovalRule = "ApprovalRule";
      public const string AttestationReview = "AttestationReview";
   }

   /// <summary>
   /// Result of the preview.
   /// </summary>
   public class NotificationTemplatePreviewResponse : SybeTixServer.Requests.Response
   {
      public override string RequestType
      {
         get { return "NotificationTemplatePreview"; }
      }

      /// <summary>
      /// HTML result of replacing text template with values.
      /// </summary>
      public string HtmlText
      {
         // Null until a result is assigned.
         get { return this._htmlText; }
         set { this._htmlText = value; }
      }

      /// <summary>
      /// Line(relative to the text directly input, not the HTML result) where error occurred. -1 if
      /// no error
      /// </summary>
      public int ErrorLine
      {
         get { return this._errorLine; }
         set { this._errorLine = value; }
      }

      /// <summary>
      /// Column(relative to the text directly input, not the HTML result) where error occurred. -1 if
      /// no error
      /// </summary>
      public int ErrorColumn
      {
         get { return this._errorColumn; }
         set { this._errorColumn = value; }
      }

      string _htmlText;
      /// <summary>
      /// Both start at -1, so a response with no reported error reads as error-free without any
      /// further assignment.
      /// </summary>
      int _errorLine = -1;
      int _errorColumn = -1;
   }
}
