using System;
using System.Collections.Generic;

namespace SybeTixServer.Common.Services {
    /// <summary>
    /// Returns the operations found, along with their related tasks. Call BuildOperationTaskLinks
    /// to connect the two.
    /// </summary>
    public class OperationSearchResponse : WorkflowObjectSearchResponse {
        private readonly OperationCollection _operations = new OperationCollection();
        private readonly TaskCollection _tasks = new TaskCollection();

        internal OperationSearchResponse()
        { }

        public override string RequestType {
            get { return "OperationSearch"; }
        }

        public override ArsControlCollection Controls {
            get { return EmptyArsControlCollection.Instance; }
        }

        public OperationCollection Operations {
            get { return _operations; }
        }

        public TaskCollection RelatedTasks {
            get { return _tasks; }
        }

        public void BuildOperationTaskLinks() {
            InternalBuildLinks(_operations, _tasks);
        }

        /// <summary>
        /// Rebuilds the links between operations and tasks. It first clears every operation's task
        /// list, so running it twice does not duplicate tasks.
        /// </summary>
        internal static void InternalBuildLinks(OperationCollection operations, TaskCollection tasks) {
            Operation[] opArray = new Operation[operations.Count];
            operations.CopyTo(opArray, 0);

            // List of operation GUIDs corresponding to items of opArray
            Guid[] opGuids = new Guid[opArray.Length];

            // Preliminary cleanup
            for (int i = 0; i < opArray.Length; ++i) {
                Operation op = opArray[i];
                op.Tasks.Clear();
                opGuids[i] = op.Guid;
            }

            // With no tasks, the cleared lists are left as they are.
            if (tasks.Count == 0)
                return;

            // Sort opArray according to GUIDs contained in opGuids
            Array.Sort(opGuids, opArray);

            // Binary search in opGuids array is employed below.
            // Although opGuids may contain equal elements, no equal GUIDs should get here anyway.

            foreach (Task t in tasks) {
                // The binary search is valid only because the GUID keys were sorted together with
                // opArray. A task whose operation is not in the set gets a null Operation.
                int idx = Array.BinarySearch(opGuids, t.OperationGuid);
                if (idx < 0)
                    t.Operation = null;
                else {
                    t.Operation = opArray[idx];
                    t.Operation.Tasks.Add(t);
                }
            }

            // Sort tasks within each operation by ID
            foreach(var o in opArray) {
                o.Tasks.SortByID();
            }
        }
    }
}
