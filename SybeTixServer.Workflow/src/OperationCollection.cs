/*
 * Plain ordered list of operations with no added behavior.
 */
using System.Collections.ObjectModel;

namespace SybeTixServer.Workflow
{
	public class OperationCollection : Collection<Operation>
	{
	}
}
