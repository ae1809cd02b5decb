using System.Collections.Generic;

namespace SybeTixServer.Common.Services
{
	/// <summary>
	/// The directory objects of a task or operation (approvers, owners, reviewers), in order.
	/// </summary>
	public class ObjectInformationList : List<ObjectInformation>
	{
	}

	/// <summary>
	/// The part a reviewer of an attestation review plays for the object under review.
	/// </summary>
	public enum AttestationReviewerType
	{
		None,
		Manager,
		ManagedBy,
		SecondaryOwner
	}
}
