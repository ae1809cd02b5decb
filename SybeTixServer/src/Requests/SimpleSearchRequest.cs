using System;

namespace SybeTixServer.Requests
{
    /// <summary>
    /// In-memory search request. Every string property has a non-null default, and the page size
    /// starts at DefaultPageSize.
    /// </summary>
    class SimpleSearchRequest : SearchRequest
    {
        #region Private members
        private SearchScope _scope;

        private bool _useGC;

        private string _dn = string.Empty;

        private readonly SimpleArsControlCollection _controls = new SimpleArsControlCollection();

        private readonly SimpleArsAttributeNameCollection _attrNames = new SimpleArsAttributeNameCollection();

        /// <summary>
        /// This LDAP presence filter matches any object that has an objectClass value, so a request
        /// with no filter set returns every object in scope.
        /// </summary>
        private string _filter = "(objectClass=*)";

        /// <summary>
        /// The attribute scope query starts empty, not null.
        /// </summary>
        private string _asq = string.Empty;

        private int _pageSize = DefaultPageSize;

        #endregion
        #region Initialization

        /// <summary>
        /// Initializes a new instance of the <see cref="SimpleSearchRequest"/> class.
        /// </summary>
        public SimpleSearchRequest()
            : base(new SimpleSearchResponse())
        {
        }

        #endregion
        #region Properties
        /// <summary>
        /// Specifies the distinguished name of the parent container object.
        /// </summary>
        public override string DN
        {
            get
            {
                return _dn;
            }
            set
            {
                ExceptionHelpers.ThrowIfNull(value);
                _dn = value;
            }
        }

        /// <summary>
        /// Specifies the collection of controls for the operation.
        /// </summary>
        public override ArsControlCollection Controls
        {
            get { return _controls; }
        }

        public override ArsAttributeNameCollection AttributeNames
        {
            get { return _attrNames; }
        }

        /// <summary>
        /// Specifies the scope of the search operation.
        /// </summary>
        public override SearchScope Scope
        {
            get
            {
                return _scope;
            }
            set
            {
                _scope = value;
            }
        }

        /// <summary>
        /// Specifies a search filter.
        /// </summary>
        /// <remarks>The search filter string conforms to the syntax
        /// described in RFC 1960 and RFC 2254, and must follow the search filter syntax
        /// specified by the Active Roles Management Shell for Active Directory v.5.
        /// </remarks>
        public override string Filter
        {
            get
            {
                return _filter;
            }
            set
            {
                ExceptionHelpers.ThrowIfNull(value);
                _filter = value;
            }
        }

        public override string AttributeScopeQuery
        {
            get
            {
                return _asq;
            }
            set
            {
                ExceptionHelpers.ThrowIfNull(value);
                _asq = value;
            }
        }

        /// <summary>
        /// Specifies the size of the page of results returned by the server
        /// in response to a search request.
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException">
        /// The specified value is not positive number.
        /// </exception>
        public override int PageSize
        {
            get
            {
                return _pageSize;
            }
            set
            {
                // Zero and negative values are rejected. For example, 0 or -5 throws
                // ArgumentOutOfRangeException and the previous page size stays in place.
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException("value");
                }
                _pageSize = value;
            }
        }

        /// <summary>
        /// Specifies whether to force sending a search request to a global catalog server.
        /// </summary>
        public override bool ForceUseGC
        {
            set
            {
                _useGC = value;
            }
        }
        public override SortKey SortKey
        {
            get
            {
                // Each read returns a new SortKey, so changing the returned object has no effect
                // on this request.
                return new SortKey();
            }
            set
            {

            }
        }
        #endregion
        #region Override Methods

        /// <summary>
        /// Creates a copy of the request.
        /// </summary>
        public override Request Clone()
        {
            // If base.Clone returns any other type, this cast throws InvalidCastException.
            var clone = (SimpleSearchRequest)base.Clone();
            clone.DN = DN;
            clone.AttributeScopeQuery = AttributeScopeQuery;
            clone.Filter = Filter;
            // This request's PageSize has already passed the positive check, so assigning it to
            // the copy cannot throw.
            clone.PageSize = PageSize;
            clone.Scope = Scope;
            // Attribute names go into the copy's own collection, so changing the copy's list
            // leaves this request unchanged.
            AttributeNames.CopyTo(clone.AttributeNames);
            Controls.CopyTo(clone.Controls);
            return clone;
        }

        #endregion
        }
}
