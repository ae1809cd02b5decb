/*
 * Stores the outcome of a policy-compliance check as a list of ArsPolicyComplianceInformation plus
 * a control collection. CopyTo copies both into another response of this same class.
 */
using System.Collections.Generic;

namespace SybeTixServer.Requests
{
    class SimpleCheckPolicyComplianceResponse : CheckPolicyComplianceResponse
    {
        #region Private members

        private readonly List<ArsPolicyComplianceInformation> _policyInformation
            = new List<ArsPolicyComplianceInformation>();

        private readonly SimpleArsControlCollection _controls
            = new SimpleArsControlCollection();

        #endregion
        #region Initialization

        public SimpleCheckPolicyComplianceResponse()
        {
        }

        #endregion
        #region CheckPolicyComplianceResponse

        #region Properties

        public override System.Collections.Generic.ICollection<ArsPolicyComplianceInformation> PolicyInformation
        {
            get { return _policyInformation; }
        }

        public override ArsControlCollection Controls
        {
            get { return _controls; }
        }

        #endregion
        #region Methods

        #endregion

        #endregion
        #region Response

        #region Methods

        public override void CopyTo(Response response)
        {
            // A target of any other Response type fails this cast with InvalidCastException.
            var typedResponse = (SimpleCheckPolicyComplianceResponse)response;
            Controls.CopyTo(typedResponse.Controls);
            // Entries already in the target stay, and each entry here is appended as its own
            // Clone. Calling CopyTo twice on the same target therefore leaves duplicates.
            foreach (var item in PolicyInformation)
            {
                typedResponse.PolicyInformation.Add(item.Clone());
            }
        }

        #endregion

        #endregion
        }
}
