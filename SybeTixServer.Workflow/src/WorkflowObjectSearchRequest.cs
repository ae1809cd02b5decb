namespace SybeTixServer.Workflow
{
   using System;
   using System.Collections.Generic;

   using SybeTixServer.Requests;

   /// <summary>
   /// Abstract base class for all "object search" requests.
   /// </summary>
   public abstract class WorkflowObjectSearchRequest : Request
   {
      /// <summary>
      /// requestType names the concrete request. Each derived response reports the same string as
      /// its RequestType.
      /// </summary>
      public WorkflowObjectSearchRequest(string requestType) : base(requestType)
      {
      }

      /// <summary>
      /// Total number of objects that can be included in the response.
      /// If zero, then any number of objects can be present.
      /// If non-zero, then response will contain no more than this number of objects.
      /// Actual number of objects returned may be less because of the filter.
      /// Default value is 100.
      /// </summary>
      public int PageSize
      {
         get { return this._pageSize; }
         set { this._pageSize = value; }
      }

      public WorkflowObjectFilter Filter
      {
         get { return this._filter; }
         set { this._filter = value; }
      }

      public string ViewName
      {
         get { return this._viewName; }
         set { this._viewName = value; }
      }

      /// <summary>
      /// List of attributes to be used to sort objects in the response.
      /// </summary>
      public WorkflowObjectSortKeyCollection SortKeys
      {
         get { return this._sortKeys; }
      }

      /// <summary>
      /// Direction of object search.
      /// Use one of the constant values defined by WorkflowObjectSearchDirection.
      /// Default is WorkflowObjectSearchDirection.NextPage.
      /// </summary>
      public WorkflowObjectSearchDirection Direction
      {
         get { return this._direction; }
         set { this._direction = value; }
      }

      /// <summary>
      /// Cookie referring to a previous response when this response is to be the next or previous page.
      /// </summary>
      public string Cookie
      {
         // Set from the Cookie of the previous response to continue paging. It is null on a fresh
         // request.
         get { return this._cookie; }
         set { this._cookie = value; }
      }

      /// <summary>
      /// A value that instructs the service to generate specific requested errors for testing purposes.
      /// </summary>
      public virtual Guid? TestGuid
      {
         get { return this._testGuid; }
         set { this._testGuid = value; }
      }

      WorkflowObjectFilter _filter;
      WorkflowObjectSortKeyCollection _sortKeys = new WorkflowObjectSortKeyCollection();
      /// <summary>
      /// Defaults: forward direction, no cookie, no test GUID, 100 objects per page.
      /// </summary>
      WorkflowObjectSearchDirection _direction = WorkflowObjectSearchDirection.NextPage;
      string _cookie = null;
      Guid? _testGuid = null;
      string _viewName;
      int _pageSize = 100;
   }

   /// <summary>
   /// Abstract base class for responses for "Search" requests.
   /// </summary>
   public abstract class WorkflowObjectSearchResponse : SybeTixServer.Requests.Response
   {
      /// <summary>
      /// Gets or sets the cookie which should be passed to the service to retrieve the next page.
      /// </summary>
      public string Cookie
      {
         // Send this back as the request Cookie to fetch the following page, and stop once
         // LastPage is true.
         get { return this._cookie; }
         set { this._cookie = value; }
      }

      /// <summary>
      /// Gets or sets the value indicating whether or not the result is the last page.
      /// </summary>
      public bool LastPage
      {
         get { return this._lastPage; }
         set { this._lastPage = value; }
      }

      string _cookie;
      bool _lastPage;
   }

   /// <summary>
   /// Response for task searches. Tasks and RelatedOperations are filled separately, and
   /// BuildOperationTaskLinks relates them.
   /// </summary>
   public class WorkflowTaskSearchResponse : WorkflowObjectSearchResponse
   {
      internal WorkflowTaskSearchResponse()
      {
      }

      public override string RequestType
      {
         get { return "WorkflowTaskSearch"; }
      }

      public TaskCollection Tasks
      {
         get { return this._tasks; }
      }

      public OperationCollection RelatedOperations
      {
         get { return this._operations; }
      }

      /// <summary>
      /// Works on the two collections as they stand, so call it after both are filled.
      /// </summary>
      public void BuildOperationTaskLinks()
      {
         OperationSearchResponse.InternalBuildLinks(this._operations, this._tasks);
      }

      readonly TaskCollection _tasks = new TaskCollection();
      readonly OperationCollection _operations = new OperationCollection();
   }

}
