/*
 * A search request for attestation reviews, paired with its response. Each request creates one
 * response object when it is built, and both GetResponse and Response hand back that same object.
 * Create asks the shared Request factory for the type name "AttestationReviewSearch" and casts the
 * result.
 */
namespace SybeTixServer.Workflow
{
   using System;
   using System.Collections.Generic;

   using SybeTixServer.Requests;
   using SybeTixServer.Common.Services;
   using SybeTixServer.Common.Services.Configuration;

   // The attestation review search of this older generation; the other search types build in SybeTixServer.
   /// <summary>
   /// Request for Attestation Reviews items
   /// </summary>
   public class AttestationReviewSearchRequest : WorkflowObjectSearchRequest
   {
      /// <summary>
      /// The base is given the same type name that Create and RequestType use, so all three must
      /// stay in step.
      /// </summary>
      internal AttestationReviewSearchRequest() : base("AttestationReviewSearch")
      {
      }

      protected override SybeTixServer.Requests.Response GetResponse()
      {
         return this._response;
      }

      public AttestationReviewSearchResponse Response
      {
         get { return this._response; }
      }

      /// <summary>
      /// The cast throws InvalidCastException if the factory returns another type for this name.
      /// </summary>
      public static new AttestationReviewSearchRequest Create()
      {
         return (AttestationReviewSearchRequest)SybeTixServer.Requests.Request.Create("AttestationReviewSearch");
      }

      readonly AttestationReviewSearchResponse _response = new AttestationReviewSearchResponse();
   }

   public class AttestationReviewSearchResponse : WorkflowTaskSearchResponse
   {
      internal AttestationReviewSearchResponse()
      {
      }

      public override string RequestType
      {
         get { return "AttestationReviewSearch"; }
      }

      public System.Collections.ObjectModel.Collection<AttestationReview> AttestationReviews
      {
         get { return this._reviews; }
      }

      /// <summary>
      /// The collection object is never replaced; results are added to it.
      /// </summary>
      readonly System.Collections.ObjectModel.Collection<AttestationReview> _reviews = new System.Collections.ObjectModel.Collection<AttestationReview>();
   }
}
