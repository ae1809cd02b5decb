/*
 * Holds the result of an effective-policy query as a list of ArsEffectivePolicyInformation entries
 * and a control collection. CopyTo transfers both into another instance of this class.
 */
using System.Collections.Generic;

namespace SybeTixServer.Requests
{
    class SimpleGetEffectivePolicyResponse : GetEffectivePolicyResponse
    {
        #region Private members

        /// <summary>
        /// Exposed through PolicyInformation as an ICollection, so callers add results straight
        /// into this list.
        /// </summary>
        private readonly List<ArsEffectivePolicyInformation> _policyInformation
            = new List<ArsEffectivePolicyInformation>();

        private readonly SimpleArsControlCollection _controls
            = new SimpleArsControlCollection();

        #endregion
        #region Initialization

        public SimpleGetEffectivePolicyResponse()
        {
        }

        #endregion
        #region GetEffectivePolicyResponse

        #region Properties

        public override System.Collections.Generic.ICollection<ArsEffectivePolicyInformation> PolicyInformation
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
            // Passing a Response of any other type throws InvalidCastException here.
            var typedResponse = (SimpleGetEffectivePolicyResponse)response;
            Controls.CopyTo(typedResponse.Controls);
            // The target list is not cleared first, so cloned entries are appended after whatever
            // it already holds.
            foreach (var item in PolicyInformation)
            {
                typedResponse.PolicyInformation.Add(item.Clone());
            }
        }

        #endregion

        #endregion
        }
}
