/*
 * Holds the resolved group DN and nested flag, which only this assembly can set.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetGroupMember
{
	internal class GetMemberConfig : IGetMemberConfig
	{
		#region IGetMemberConfig Members

		public string GroupDN
		{
			get;
			internal set;
		}

		public bool Nested
		{
			get;
			internal set;
		}
	}
	#endregion
}
