/*
 * Abstract base for paged workflow object searches. It holds a filter, an optional view name, sort
 * keys, a direction and a paging cookie. The page size is 100 unless changed. Derived requests,
 * such as the operation and application data searches, add their type name and response.
 */
using System;
using SybeTixServer.Requests;

namespace SybeTixServer.Common.Services {
    public abstract class WorkflowObjectSearchRequest : Request {
        public WorkflowObjectSearchRequest(string requestType)
            : base(requestType) {
        }

        public int PageSize {
            get { return _pageSize; }
            set { _pageSize = value; }
        }

        public WorkflowObjectFilter Filter {
            get { return _filter; }
            set { _filter = value; }
        }

        public String ViewName {
            get { return _viewName; }
            set { _viewName = value; }
        }

        /// <summary>
        /// Sort keys have no setter; callers add keys to the collection created with the request.
        /// </summary>
        public WorkflowObjectSortKeyCollection SortKeys {
            get { return _sortKeys; }
        }

        public WorkflowObjectSearchDirection Direction {
            get { return _direction; }
            set { _direction = value; }
        }

        public String Cookie {
            get { return _cookie; }
            set { _cookie = value; }
        }

        #region private

        private WorkflowObjectFilter _filter = null;
        /// <summary>
        /// Direction is never initialized, so it starts at the enum's zero value.
        /// </summary>
        private WorkflowObjectSearchDirection _direction;
        private String _cookie = null;
        private String _viewName = null;
        private int _pageSize = 100;
        private WorkflowObjectSortKeyCollection _sortKeys = new WorkflowObjectSortKeyCollection();
        #endregion
    }
}
