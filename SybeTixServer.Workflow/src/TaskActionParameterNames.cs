using System;

namespace SybeTixServer.Workflow
{
	/// <summary>
	/// Declares possible names of task action parameter.
	/// </summary>
	/// <remarks>
	/// This class may be updated by adding new members.
	/// </remarks>
	public static class TaskActionParameterNames
	{
        public const String AttestationReviewGroupMembership = "AttestationReviewGroupMembership";
		public const String UserName = "UserName";
		/// <summary>
		/// The Password parameter carries a credential value, so parameter dumps and logs should
		/// leave it out.
		/// </summary>
		public const String Password = "Password";
		public const String Reason = "Reason";
        public const String WriteEvent = "WriteEvent";
    }
}
