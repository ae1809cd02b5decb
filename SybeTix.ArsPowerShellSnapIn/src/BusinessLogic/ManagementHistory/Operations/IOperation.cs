/*
 * Describes one recorded operation: its type, status, GUID and ID, and its initiator and target.
 * It also holds the time initiated, a completion time that may be null, the task count, and the
 * request it carried.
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
        DateTime? Completed { get; }
        IOperationRequest Request { get; }
    }
}
