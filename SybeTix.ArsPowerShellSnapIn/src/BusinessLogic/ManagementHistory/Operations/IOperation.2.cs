/*
 * Read-only view of one recorded operation: type, identifiers, status, task count, initiator,
 * target object, request details and timestamps.
 */
using System;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations
{
    public interface IOperation
    {
        OperationType Type { get; }

        Guid? Guid { get; }

        string ID { get; }

        OperationStatus Status { get; }

        int TasksCount { get; }

        IPrincipalInformation InitiatorInfo { get; }

        IObjectInformation TargetObjectInfo { get; }

        DateTime Initiated { get; }

        /// <summary>
        /// Completed is nullable, unlike Initiated.
        /// </summary>
        DateTime? Completed { get; }

        IOperationRequest Request { get; }


    }
}
