using System;

namespace SybeTixServer
{
	/// <summary>
	/// Attribute flags used by ARSAttributeSchema and ARSClassSchema.
	/// </summary>
	[Flags]
	public enum SchemaDataSource
	{
		/// <summary>
		/// No member uses bit 0x02; one schema may combine several sources.
		/// </summary>
		None = 0x00,
		ActiveDirectory = 0x01,
		ActiveRolesServer = 0x04,
		NetworkResource = 0x08,
	}
}
