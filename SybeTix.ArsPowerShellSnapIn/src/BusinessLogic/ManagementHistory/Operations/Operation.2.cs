/*
 * Holds one management-history operation as an immutable record. It carries the request details,
 * initiator, target, type, status, optional GUID, ID, task count, initiation time and optional
 * completion time. Every field is readonly and set once in the constructor. OperationBuilder is
 * the code here that fills it from XML.
 */
using System;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations
{
    public class Operation : IOperation
    {
        /// <summary>
        /// Values are stored without validation; the times arrive already converted to local time
        /// by OperationBuilder.
        /// </summary>
        public Operation(IOperationRequest request, IPrincipalInformation initiator, IObjectInformation target, 
                                    OperationType type, OperationStatus status, Guid? guid, string id, int tasksCount, DateTime initiated, DateTime? completed)
        {
            this.request = request;
            this.initiator = initiator;
            this.target = target;
            this.type = type;
            this.status = status;
            this.guid = guid;
            this.id = id;
            this.tasksCount = tasksCount;
            this.initiated = initiated;
            this.completed = completed;
        }
        
        public OperationType Type
        {
            get { return type; }
        }

        /// <summary>
        /// Null when the XML operation had no GUID string.
        /// </summary>
        public Guid? Guid
        {
            get { return guid; }
        }

        public string ID
        {
            get { return id; }
        }

        public OperationStatus Status
        {
            get { return status; }
        }

        /// <summary>
        /// Passed through unchanged from the XML task count.
        /// </summary>
        public int TasksCount
        {
            get { return tasksCount; }
        }

        public IPrincipalInformation InitiatorInfo
        {
            get { return initiator; }
        }

        public IObjectInformation TargetObjectInfo
        {
            get { return target; }
        }

        public DateTime Initiated
        {
            get { return initiated; }
        }

        /// <summary>
        /// Null for pending operations. Otherwise, OperationBuilder sets it from the parsed
        /// modification time, in local time.
        /// </summary>
        public DateTime? Completed
        {
            get { return completed; }
        }

        public IOperationRequest Request
        {
            get { return request; }
        }
        
        private readonly IOperationRequest request;
        private readonly IPrincipalInformation initiator;
        private readonly IObjectInformation target;
        private readonly OperationType type;
        private readonly OperationStatus status;
        private readonly Guid? guid;
        private readonly string id;
        private readonly int tasksCount;
        private readonly DateTime initiated;
        private readonly DateTime? completed;
    }
}
