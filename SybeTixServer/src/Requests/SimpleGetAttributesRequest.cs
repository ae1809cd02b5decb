using System;
using System.Collections.Generic;

namespace SybeTixServer.Requests
{
    /// <summary>
    /// Represents a request to get attribute values of an object.
    /// </summary>
    class SimpleGetAttributesRequest : GetAttributesRequest
    {
        #region Private members

        private string _dn = string.Empty;

        private readonly SimpleArsControlCollection _controls = new SimpleArsControlCollection();

        private readonly SimpleArsAttributeNameCollection _attrNames = new SimpleArsAttributeNameCollection();

        #endregion
        #region Initialization

        /// <summary>
        /// Initializes a new instance of the <see cref="SimpleGetAttributesRequest"/> class.
        /// </summary>
        public SimpleGetAttributesRequest()
            : base(new SimpleGetAttributesResponse())
        {
        }

        #endregion
        #region Properties

        /// <summary>
        /// Specifies the object's distinguished name.
        /// </summary>
        public override string DN
        {
            get
            {
                return _dn;
            }
            set
            {
                // Null is rejected, so DN is never null. It starts as an empty string, which is
                // accepted.
                if (value == null)
                    throw new ArgumentNullException("dn");

                _dn = value;
            }
        }

        public override ArsControlCollection Controls
        {
            get { return _controls; }
        }

        /// <summary>
        /// Specifies the collection of attribute names.
        /// </summary>
        public override ArsAttributeNameCollection AttributeNames
        {
            get { return _attrNames; }
        }
        #endregion
        #region Methods

        /// <summary>
        /// Creates a copy of the request.
        /// </summary>
        public override Request Clone()
        {
            var clone = (SimpleGetAttributesRequest)base.Clone();
            // This writes the field directly and skips the setter's null check. _dn can never be
            // null, because the setter rejects null and the field starts empty.
            clone._dn = _dn;
            // Attribute names go into the copy's own collection, so adding or removing names on
            // the copy leaves this request unchanged.
            AttributeNames.CopyTo(clone.AttributeNames);
            Controls.CopyTo(clone.Controls);
            return clone;
        }

        #endregion
        }
}
