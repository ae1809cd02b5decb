/*
 * Request and response types for restoring a deleted object and for running a scheduled workflow,
 * each as an abstract public pair with a simple internal implementation. An abstract request takes
 * its response in the constructor and returns that same instance from both GetResponse and
 * Response, so the two stay paired for the request's life. The static Create methods call
 * Request.Create with the type string and cast the result, which throws InvalidCastException if
 * the factory gives another type for that string. The simple requests hold their data in fields
 * and copy it in Clone, while the simple responses copy only their controls in CopyTo.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;

namespace SybeTixServer.Requests
{
    /// <summary>
    /// An abstract class that represents a request to restore a deleted object (DN) to its last
    /// known location (LastKnownDN).
    /// </summary>
    public abstract class UnDeleteRequest : Request
    {
        private readonly UnDeleteResponse _response;

        /// <summary>
        /// Only derived classes can call it, since the type is abstract. The response is stored
        /// without a null check.
        /// </summary>
        public UnDeleteRequest(UnDeleteResponse response) : base(CommonRequestTypes.UnDeleteObject)
        {
            _response = response;
        }

        protected override Response GetResponse()
        {
            return _response;
        }

        public UnDeleteResponse Response => _response;

        /// <summary>
        /// The DN the object had before it was deleted.
        /// </summary>
        public abstract string LastKnownDN { get; set; }

        public static UnDeleteRequest Create()
        {
            return (UnDeleteRequest)Request.Create(CommonRequestTypes.UnDeleteObject);
        }
    }

    public abstract class UnDeleteResponse : Response
    {
        /// <summary>
        /// Returns the same type string the request passes to its base constructor, so request and
        /// response report one type.
        /// </summary>
        public override string RequestType => CommonRequestTypes.UnDeleteObject;
    }

    /// <summary>
    /// An abstract class that represents a request to run a scheduled workflow (DN), on demand or
    /// by its schedule.
    /// </summary>
    public abstract class RunScheduledWorkflowRequest : Request
    {
        private readonly RunScheduledWorkflowResponse _response;

        public RunScheduledWorkflowRequest(RunScheduledWorkflowResponse response) : base(CommonRequestTypes.RunScheduledWorkflow)
        {
            _response = response;
        }

        protected override Response GetResponse()
        {
            return _response;
        }

        public RunScheduledWorkflowResponse Response => _response;

        public abstract bool IsStartedBySchedule { get; set; }

        public static RunScheduledWorkflowRequest Create()
        {
            return (RunScheduledWorkflowRequest)Request.Create(CommonRequestTypes.RunScheduledWorkflow);
        }
    }

    public abstract class RunScheduledWorkflowResponse : Response
    {
        public override string RequestType => CommonRequestTypes.RunScheduledWorkflow;
    }

    class SimpleUnDeleteRequest : UnDeleteRequest
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _dn = string.Empty;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _lastKnownDN = string.Empty;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly SimpleArsControlCollection _controls = new SimpleArsControlCollection();

        /// <summary>
        /// EditorBrowsable only hides the constructor from IntelliSense and it remains callable.
        /// Each instance creates its own response.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public SimpleUnDeleteRequest()
            : base(new SimpleUnDeleteResponse())
        {
        }

        public override string DN
        {
            get { return _dn; }
            set
            {
                // Null is rejected with the parameter name "dn", while an empty string, the
                // initial value, is accepted.
                if (value == null)
                    throw new ArgumentNullException("dn");
                _dn = value;
            }
        }

        public override string LastKnownDN
        {
            get { return _lastKnownDN; }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("lastKnownDN");
                _lastKnownDN = value;
            }
        }

        public override ArsControlCollection Controls
        {
            get { return _controls; }
        }

        /// <summary>
        /// The cast requires base.Clone to yield a SimpleUnDeleteRequest. The fields are then
        /// copied through the setters, so the null checks apply, and the controls are copied into
        /// the clone's own collection.
        /// </summary>
        public override Request Clone()
        {
            var clone = (SimpleUnDeleteRequest)base.Clone();
            clone.DN = DN;
            clone.LastKnownDN = LastKnownDN;
            Controls.CopyTo(clone.Controls);
            return clone;
        }
    }

    class SimpleUnDeleteResponse : UnDeleteResponse
    {
        private readonly SimpleArsControlCollection _controls = new SimpleArsControlCollection();

        public override ArsControlCollection Controls
        {
            get { return _controls; }
        }

        /// <summary>
        /// Only controls are copied, and a response that is not a SimpleUnDeleteResponse makes the
        /// cast throw InvalidCastException.
        /// </summary>
        public override void CopyTo(Response response)
        {
            var typedResponse = (SimpleUnDeleteResponse)response;
            Controls.CopyTo(typedResponse.Controls);
        }
    }

    class SimpleRunScheduledWorkflowRequest : RunScheduledWorkflowRequest
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _dn = string.Empty;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public SimpleRunScheduledWorkflowRequest()
            : base(new SimpleRunScheduledWorkflowResponse())
        {
        }

        public override string DN
        {
            get { return _dn; }
            // Unlike SimpleUnDeleteRequest.DN, this setter accepts null.
            set { _dn = value; }
        }

        public override bool IsStartedBySchedule { get; set; }

        /// <summary>
        /// Copies DN and IsStartedBySchedule only.
        /// </summary>
        public override Request Clone()
        {
            var clone = (SimpleRunScheduledWorkflowRequest)base.Clone();
            clone.DN = DN;
            clone.IsStartedBySchedule = IsStartedBySchedule;
            return clone;
        }
    }

    class SimpleRunScheduledWorkflowResponse : RunScheduledWorkflowResponse
    {
        private readonly SimpleArsControlCollection _controls = new SimpleArsControlCollection();

        public override ArsControlCollection Controls
        {
            get { return _controls; }
        }

        public override void CopyTo(Response response)
        {
            var typedResponse = (SimpleRunScheduledWorkflowResponse)response;
            Controls.CopyTo(typedResponse.Controls);
        }
    }
}
