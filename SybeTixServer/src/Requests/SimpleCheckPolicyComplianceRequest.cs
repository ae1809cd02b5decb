/*
 * Holds the fields of a policy-compliance check request in memory: target DN, object class, target
 * request type, attributes and controls. The constructor gives each request its own new
 * SimpleCheckPolicyComplianceResponse. Clone starts from the base copy, then carries over the
 * scalar fields and copies attributes and controls into the copy.
 */
using System;
using System.Collections.Generic;

namespace SybeTixServer.Requests
{
    class SimpleCheckPolicyComplianceRequest : CheckPolicyComplianceRequest
    {
        #region Private members

        private readonly SimpleArsControlCollection _controls = new SimpleArsControlCollection();

        private readonly SimpleArsAttributeCollection _attributes = new SimpleArsAttributeCollection();

        /// <summary>
        /// Starts empty rather than null, and the setter keeps it non-null from then on.
        /// </summary>
        private string _dn = string.Empty;

        private string _objectClass;

        private string _targetRequestType;

        #endregion
        #region Initialization

        public SimpleCheckPolicyComplianceRequest()
            : base(new SimpleCheckPolicyComplianceResponse())
        {
        }

        #endregion
        #region Request Calls

        #endregion
        #region CommandRequest

        #region Properties

        public override string DN
        {
            get
            {
                return _dn;
            }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("dn");

                _dn = value;
            }
        }

        public override ArsControlCollection Controls
        {
            get { return _controls; }
        }

        public override ArsAttributeCollection Attributes
        {
            get { return _attributes; }
        }

        /// <summary>
        /// ObjectClass and TargetRequestType are stored without checks and start as null.
        /// </summary>
        public override string ObjectClass
        {
            get { return _objectClass; }
            set { _objectClass = value; }
        }

        public override string TargetRequestType
        {
            get { return _targetRequestType; }
            set { _targetRequestType = value; }
        }

        #endregion
        #region Methods

        #endregion

        #endregion
        #region Request

        #region Methods

        public override Request Clone()
        {
            var clone = (SimpleCheckPolicyComplianceRequest)base.Clone();
            // DN can pass through its null-checking setter because it is never null. Each
            // attribute is cloned and added to the copy by name, so a same-named attribute already
            // there is replaced.
            clone.DN = DN;
            clone.ObjectClass = ObjectClass;
            clone.TargetRequestType = TargetRequestType;
            Attributes.CopyTo(clone.Attributes);
            Controls.CopyTo(clone.Controls);
            return clone;
        }

        #endregion

        #endregion
        }
}
