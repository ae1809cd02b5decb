using System;

namespace SybeTixServer.Workflow
{
	public class OperationSearchResponse : WorkflowObjectSearchResponse
	{
		internal OperationSearchResponse ()
		{
		}


		public override string RequestType
		{
			get
			{
				return "OperationSearch";
			}
		}


		public OperationCollection Operations
		{
			get
			{
				return _operations;
			}
		}


		public TaskCollection RelatedTasks
		{
			get
			{
				return _tasks;
			}
		}


		/// <summary>
		/// Call after both Operations and RelatedTasks are filled. The links are rebuilt from
		/// scratch on each call.
		/// </summary>
		public void BuildOperationTaskLinks()
		{
			InternalBuildLinks (_operations, _tasks);
		}


		internal static void InternalBuildLinks (OperationCollection operations,
			TaskCollection tasks)
		{
			// Make the link between retrieved tasks and their operations.
			// Since each Task object maintains reference to its Operation
			// object, and each Operation object maintains reference to
			// its TaskCollection object, we establish link between each
			// retrieved task and its operation.

			// Make a copy of Operations collection.

			Operation[] operationsCopy = new Operation [operations.Count];
			// Works on a copy, so sorting below leaves the caller's Operations order unchanged.
			operations.CopyTo (operationsCopy, 0);

			// Make a copy of the operation GUIDs, and synchronize element
			// indices of the two copies with respect to each other.

			Guid[] operationGuids = new Guid [operationsCopy.Length];
			for (int i = 0; i < operationsCopy.Length; i++)
			{
				var o = operationsCopy [i];
				// Clearing first means a repeated call does not add tasks twice. Operations keep
				// an empty task list when no tasks were returned.
				o.Tasks.Clear();
				operationGuids [i] = o.Guid;
			}

			// Nothing more to do if there are no tasks to analyze.

			if (tasks.Count == 0)
			{
				return;
			}

			// Sort the copy of operations in the same order as the operation
			// GUIDs. This enables searching for the GUID of the operation
			// associated with a task using binary search.

			Array.Sort (operationGuids, operationsCopy);

			// Iterate over the array of operation tasks, and associate
			// each task with its operation.

			foreach (Task task in tasks)
			{
				// Find out the index of the task's operation GUID within the
				// sorted copy of operations.

				int idx = Array.BinarySearch (operationGuids, task.OperationGuid);
				// BinarySearch needs the GUID array sorted. The paired Sort keeps operationsCopy
				// aligned with it, so idx indexes both arrays. If two operations share a GUID, a
				// task is attached to only one of them.
				if (idx < 0)
				{
					// There is no operation with such GUID. Obviously, this
					// is not supposed to happen, but who knows.

					task.Operation = null;
					continue;
				}

				// Associate the task with the operation.

				task.Operation = operationsCopy [idx];
				task.Operation.Tasks.Add (task);
			}

			// Sort tasks of each operation by task ID.

			foreach (Operation o in operationsCopy)
			{
				// Sorted only after all tasks are added, so the order does not depend on the order
				// of the search results.
				o.Tasks.SortByID();
			}
		}


		private readonly OperationCollection _operations = new OperationCollection();

		private readonly TaskCollection _tasks = new TaskCollection();
	}
}
