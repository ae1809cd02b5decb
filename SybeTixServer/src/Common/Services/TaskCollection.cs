/*
 * Holds tasks in a List so they can be sorted in place by IntegerID and looked up by Guid.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace SybeTixServer.Common.Services
{
    public class TaskCollection : Collection<Task>
    {
        /// <summary>
        /// Passing a List lets SortByID cast Items and sort in place.
        /// </summary>
        public TaskCollection() : base(new List<Task>()) { }

        public void SortByID()
        {
            ((List<Task>) Items).Sort(Comparison);
        }

        public Task GetTaskByGuid(Guid guid)
        {
            foreach (Task task in Items)
            {
                if (task.Guid == guid)
                    return task;
            }
            return null;
        }

        private static readonly Comparison<Task> Comparison =
            delegate(Task t1, Task t2) { return t1.IntegerID.CompareTo(t2.IntegerID); };
    }
}
