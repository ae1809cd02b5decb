/*
 * Ordered list of sort keys with no added behavior.
 */
using System.Collections.ObjectModel;

namespace SybeTixServer.Workflow
{
	public class WorkflowObjectSortKeyCollection : Collection<WorkflowObjectSortKey>
	{
	}
}
