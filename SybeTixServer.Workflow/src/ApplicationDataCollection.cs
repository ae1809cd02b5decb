/*
 * An ordered, index-addressable list of ApplicationData items with no added behaviour.
 */
using System.Collections.ObjectModel;

namespace SybeTixServer.Workflow
{
	public class ApplicationDataCollection : Collection<ApplicationData>
	{
	}
}
