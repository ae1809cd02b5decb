/*
 * SimpleSearchRequest.cs - defines a request to search a directory.
 */

using System;
using System.Collections.Generic;

namespace SybeTixServer.Requests
{
	/// <summary>
	/// Defines a simple request to search a directory.
	/// </summary>
    internal class SimpleSearchRequest : SearchRequest
    {
        /// <summary>
        /// Each search gets its own empty response, supplied to the base here.
        /// </summary>
        public SimpleSearchRequest()
            : base(new SimpleSearchResponse())
        {
        }

        /// <summary>
        /// DN, Filter and AttributeScopeQuery pass each new value to ExceptionHelpers.ThrowIfNull
        /// before storing it.
        /// </summary>
        public override string DN
        {
            get { return _dn; }
            set
            {
				ExceptionHelpers.ThrowIfNull(value);
                _dn = value;
            }
        }

        public override ArsControlCollection Controls
        {
            get { return _controls; }
        }

        public override ArsAttributeNameCollection AttributeNames
        {
            get { return _attrNames; }
        }

        public override SearchScope Scope
        {
            get { return _scope; }
            set { _scope = value; }
        }

        public override string Filter
        {
            get { return _filter; }
            set
            {
				ExceptionHelpers.ThrowIfNull(value);
                _filter = value;
            }
        }

        public override string AttributeScopeQuery
        {
            get { return _asq; }
            set
            {
				ExceptionHelpers.ThrowIfNull(value);
                _asq = value;
            }
        }

		public override bool ReturnDeletedObjects
		{
			get { return _returnDeletedObjects; }
			set { _returnDeletedObjects = value; }
		}

        /// <summary>
        /// Zero or negative values throw ArgumentOutOfRangeException. For example, 0 is rejected
        /// and 1 is accepted. The field starts at SearchRequest.DefaultPageSize.
        /// </summary>
        public override int PageSize
        {
            get { return _pageSize; }
            set
            {
                if (value <= 0)
                    throw new ArgumentOutOfRangeException("value");

                _pageSize = value;
            }
        }

        /// <summary>
        /// Write-only: the value is stored in _useGC and no getter exposes it.
        /// </summary>
        public override bool ForceUseGC
        {
            set { _useGC = value; }
        }

		/// <summary>
		/// Write-only: the value is stored in _timeLimit without any range check.
		/// </summary>
		public override int SetTimeLimit
		{
			set { _timeLimit = value; }
		}

        /// <summary>
        /// Five settings are copied through their setters: DN, AttributeScopeQuery, Filter,
        /// PageSize and Scope. Attribute names and controls are appended into the copy's
        /// collections. ReturnDeletedObjects, IsFilterContainsCVSA, the GC flag, the time limit and
        /// the filter attribute names keep the copy's own defaults.
        /// </summary>
        public override Request Clone()
        {
            SimpleSearchRequest request = (SimpleSearchRequest)base.Clone();

            request.DN = this.DN;
            request.AttributeScopeQuery = this.AttributeScopeQuery;
            request.Filter = this.Filter;
            request.PageSize = this.PageSize;
            request.Scope = this.Scope;
            this.AttributeNames.CopyTo(request.AttributeNames);
            this.Controls.CopyTo(request.Controls);

            return request;
        }

        /// <summary>
        /// Each read returns a new default SortKey and every assignment is discarded, so a sort
        /// order set here never takes effect.
        /// </summary>
        public override SortKey SortKey
        {
            get { return new SortKey(); }
            set { }  // noop
        }

        public override bool IsFilterContainsCVSA
        {
            get { return this._isFilterContainsCVSA; }
            set { this._isFilterContainsCVSA = value; }
        }

        /// <summary>
        /// Replaces the whole list reference, so later changes the caller makes to that list are
        /// seen through this field.
        /// </summary>
        public override List<string> SetFilterAttrNames
        {
            set { _filterAttrNames = value; }
        }

        public override void TryOldParser()
        {
            string tmp = _filter;
            _filter = tmp;
        }

        private SearchScope _scope;
        private bool _useGC;
		private int _timeLimit;
        private string _dn = String.Empty;
        private readonly SimpleArsControlCollection _controls = new SimpleArsControlCollection();
        private readonly SimpleArsAttributeNameCollection _attrNames = new SimpleArsAttributeNameCollection();
        /// <summary>
        /// The default LDAP presence filter on objectClass, which matches any object that has that
        /// attribute.
        /// </summary>
        private string _filter = "(objectClass=*)";
        private string _asq = String.Empty;
        private int _pageSize = SearchRequest.DefaultPageSize;
        private bool _isFilterContainsCVSA = false;
        private List<string> _filterAttrNames = new List<string>();
		private bool _returnDeletedObjects;
    }

    internal class SimpleSearchResponse : SearchResponse
    {
        public SimpleSearchResponse()
        {
        }

        public override ArsControlCollection Controls
        {
            get { return _controls; }
        }

        /// <summary>
        /// Requires a SimpleSearchResponse target, or the cast throws InvalidCastException.
        /// Controls are appended to the target.
        /// </summary>
        public override void CopyTo(Response response)
        {
            SimpleSearchResponse simpleResponse = (SimpleSearchResponse)response;
            this.Controls.CopyTo(simpleResponse.Controls);
        }

        private readonly SimpleArsControlCollection _controls = new SimpleArsControlCollection();
    }
}
