/*
 * Ordered task list that can sort itself by each task's integer ID.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace SybeTixServer.Workflow
{
	public class TaskCollection : Collection<Task>
	{
		/// <summary>
		/// The base is given a List explicitly, so SortByID can cast Items to List and sort it in
		/// place.
		/// </summary>
		public TaskCollection() : base (new List<Task>())
		{
		}


		public void SortByID()
		{
			((List<Task>) Items).Sort (comparison);
		}


		/// <summary>
		/// One shared comparison orders tasks ascending by IntegerID, so IDs 2, 10, 7 come out as
		/// 2, 7, 10.
		/// </summary>
		private static readonly Comparison<Task> comparison =
			delegate (Task t1, Task t2)
			{
				return t1.IntegerID.CompareTo (t2.IntegerID);
			};
	}
}
