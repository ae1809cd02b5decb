/*
 * Wraps an operation in the UI object that matches its type. A fixed map from operation type to UI
 * class picks the class, and reflection calls that class's constructor taking a single IOperation.
 * Adding an operation type therefore needs both a map entry and such a constructor.
 */
using System;
using System.Collections.Generic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations;
using SybeTix.ArsPowerShellSnapIn.UI;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.OperationSearch
{
    using System.Reflection;

    public class OperationUIBuilder : IOperationUIBuilder
    {
        /// <summary>
        /// The map is built per instance, and Unknown maps to the base OperationUI. An operation
        /// type missing from the map makes the indexer throw KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<OperationType, Type> typeMap = new Dictionary<OperationType, Type>
                                                                       {
                                                                           {OperationType.Unknown, typeof (OperationUI)},
                                                                           {OperationType.Copy, typeof (CopyOperationUI)},
                                                                           {OperationType.Create, typeof (CreateOperationUI)},
                                                                           {OperationType.Delete, typeof (DeleteOperationUI)},
                                                                           {
                                                                               OperationType.Deprovision,
                                                                               typeof (DeprovisionOperationUI)
                                                                               },
                                                                           {
                                                                               OperationType.GroupMembershipChange,
                                                                               typeof (GroupMembershipChangeOperationUI)
                                                                               },
                                                                           {OperationType.Modify, typeof (ModifyOperationUI)},
                                                                           {OperationType.Move, typeof (MoveOperationUI)},
                                                                           {OperationType.Rename, typeof (RenameOperationUI)},
                                                                           {
                                                                               OperationType.UndoDeprovision,
                                                                               typeof (UndoDeprovisionOperationUI)
                                                                               },
                                                                           {OperationType.Undelete, typeof (UndeleteOperationUI)}
                                                                       };

        #region Implementation of IOperationUIBuilder

        public OperationUI CreateOperationUI(IOperation operation)
        {
            var typeObj = typeMap[operation.Type];

            // GetConstructor with this array finds only a public instance constructor whose sole
            // parameter is exactly IOperation. If a mapped class lacks one, ci is null and the
            // Invoke call throws NullReferenceException.
            ConstructorInfo ci = typeObj.GetConstructor(new[] { typeof(IOperation)});
            // The as cast yields null rather than throwing if a mapped type does not derive from
            // OperationUI.
            return ci.Invoke(new object[] { operation}) as OperationUI;
        }

        #endregion Implementation of IOperationUIBuilder
    }
}
