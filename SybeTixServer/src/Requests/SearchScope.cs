/*
 * Three search depths, valued 0 to 2 in widening order.
 */
using System;

namespace SybeTixServer.Requests
{
	#region Enum SearchScope

	public enum SearchScope
	{
		Base = 0,
		OneLevel = 1,
		Subtree = 2,
	}

	#endregion
}
