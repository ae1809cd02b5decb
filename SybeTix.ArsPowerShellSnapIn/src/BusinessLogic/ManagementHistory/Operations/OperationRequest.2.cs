/*
 * Bundles the details of one operation request, immutable after construction.
 * OperationRequestBuilder fills only the fields that fit the request kind. Attribute changes go to
 * copy, create, modify and undo-deprovision requests. SourceObjectDN is filled only for copy,
 * NewContainerDN only for move and NewRDN only for rename. Unset fields stay null, and an
 * unrecognized request has every field null.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations
{
    public class OperationRequest : IOperationRequest
    {
        public OperationRequest(System.Collections.Generic.IEnumerable<IAttributeChangeInfo> attributes, System.Collections.Generic.IEnumerable<IControlInfo> controls, 
                                    string sourceObjectDN, string newContainerDN, string newRDN)
        {
            this.attributes = attributes;
            this.controls = controls;
            this.sourceObjectDN = sourceObjectDN;
            this.newContainerDN = newContainerDN;
            this.newRDN = newRDN;
        }

        /// <summary>
        /// Null for request kinds that carry no attribute list.
        /// </summary>
        public System.Collections.Generic.IEnumerable<IAttributeChangeInfo> AttributeChanges
        {
            get { return attributes; }
        }

        /// <summary>
        /// Set for every recognized request kind; null only for an unrecognized one.
        /// </summary>
        public System.Collections.Generic.IEnumerable<IControlInfo> Controls
        {
            get { return controls; }
        }
        
        public string SourceObjectDN
        {
            get { return sourceObjectDN; }
        }
        
        public string NewContainerDN
        {
            get { return newContainerDN; }
        }
        
        public string NewRDN
        {
            get { return newRDN; }
        }
        
        private readonly System.Collections.Generic.IEnumerable<IAttributeChangeInfo> attributes;
        private readonly System.Collections.Generic.IEnumerable<IControlInfo> controls;
        private readonly string sourceObjectDN;
        private readonly string newContainerDN;
        private readonly string newRDN;
    }
}
