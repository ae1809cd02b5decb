/*
 * Bit flags combined with bitwise OR; the values skip 0x01, so Inherit starts at 0x02.
 */
using System;

namespace SybeTixServer
{
	#region Enum LinkInheritanceFlags

	/// <summary>
	/// Link inheritance flags.
	/// </summary>
	[Flags]
	public enum LinkInheritanceFlags
	{
		None = 0x00,
		Inherit = 0x02,
		NoPropagateInherit = 0x04,
		InheritOnly = 0x08,
	}

	#endregion
}
