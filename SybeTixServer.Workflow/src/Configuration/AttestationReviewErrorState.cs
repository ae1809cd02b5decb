/*
 * An empty type that serializes as an element with no attributes or children.
 */
using System.Xml.Serialization;

namespace SybeTixServer.Workflow.Configuration
{
	public class AttestationReviewErrorState
	{
	}
}
