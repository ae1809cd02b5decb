namespace SybeTixServer.Workflow
{
   using System;

   using SybeTixServer.Requests;
   using SybeTixServer.Common.Services;

   /// <summary>
   /// This request initiates an attestation review. A Task object is returned if the requested review has been started.
   /// </summary>
   public class InitiateReviewRequest : Request
   {
      internal InitiateReviewRequest() : base("InitiateReview")
      {
      }

      /// <summary>
      /// Gets/sets the DN of the initiator.
      /// </summary>
      /// <exceptions cref="System.ArgumentNullException">Can't assign a null DN.</exceptions>
      public override string DN
      {
         get { return this._dn; }
         // Null is rejected, but an empty string is accepted.
         set
         {
            if (value == null)
               throw new ArgumentNullException("value");
            this._dn = value;
         }
      }

      protected sealed override SybeTixServer.Requests.Response GetResponse()
      {
         return this._response;
      }

      public InitiateReviewResponse Response
      {
         get { return this._response; }
      }

      /// <summary>
      /// The identity of an attestation review to be initiated.
      /// </summary>
      public Guid AttestationReviewGuid
      {
         get { return this._attestationReviewGuid; }
         set
         {
            // Guid.Empty is rejected here, yet it is also the initial value. A request whose GUID
            // was never set therefore still carries Guid.Empty.
            if (value == Guid.Empty)
               throw new ArgumentException("AttestationReviewGuid");
            this._attestationReviewGuid = value;
         }
      }

      public static new InitiateReviewRequest Create()
      {
         // Goes through the base factory by name. The cast relies on "InitiateReview" mapping to
         // this class.
         return (InitiateReviewRequest)SybeTixServer.Requests.Request.Create("InitiateReview");
      }

      string _dn;
      Guid _attestationReviewGuid = Guid.Empty;

      readonly InitiateReviewResponse _response = new InitiateReviewResponse();
   }

   public class InitiateReviewResponse : SybeTixServer.Requests.Response
   {
      internal InitiateReviewResponse()
      {
      }

      public override string RequestType
      {
         get { return "InitiateReview"; }
      }

      public TaskCollection Tasks
      {
         // A new response starts with an empty collection, which the response fills.
         get { return this._tasks; }
      }

      readonly TaskCollection _tasks = new TaskCollection();
   }
}
