/*
 * Flag sets for directory system and attribute schema bits; hex literals are cast with unchecked
 * to int so high bits fit a signed enum.
 */
using System;

namespace SybeTixServer
{
	/// <summary>
	/// System flags defined as specified in [MS-ADTS] specification.
	/// </summary>
	[Flags]
	public enum SystemFlags
	{
		/// <summary>
		/// 0x80000000 exceeds int.MaxValue, so unchecked turns it into int.MinValue, the sign bit.
		/// </summary>
		DisallowDelete = unchecked((int)0x80000000),
		ConfigAllowRename = unchecked((int)0x40000000),
		ConfigAllowMove = unchecked((int)0x20000000),
		ConfigAllowLimitedMove = unchecked((int)0x10000000),
		DomainDisallowRename = unchecked((int)0x08000000),
		DomainDisallowMove = unchecked((int)0x04000000),
		CrNtdsNc = unchecked((int)0x00000001),
		CrNtdsDomain = unchecked((int)0x00000002),
		/// <summary>
		/// These reuse the values 0x01 and 0x04, so AttrNotReplicated equals CrNtdsNc and the enum
		/// alone cannot tell them apart.
		/// </summary>
		AttrNotReplicated = unchecked((int)0x00000001),
		AttrIsConstructed = unchecked((int)0x00000004),
	}

	/// <summary>
	/// Attribute flags defined as specified in [MS-ADTS] specification.
	/// </summary>
	[Flags]
	public enum AttributeSchemaFlags
	{
		/// <summary>
		/// Each member holds its own bit, from 0x01 up to 0x200, so members combine without
		/// overlap.
		/// </summary>
		Conventional = unchecked((int)0x00000001),
		BuiltinVA = unchecked((int)0x00000002),
		CustomVA = unchecked((int)0x00000004),
		CustomStoredVA = unchecked((int)0x00000008),
		ValueIsSecret = unchecked((int)0x00000010),
		HasOwnAAE = unchecked((int)0x00000020),
		ReadOnly = unchecked((int)0x00000040),
		AlwaysReadable = unchecked((int)0x00000080),
		Complex = unchecked((int)0x00000100),
		PreserveInTombstone = unchecked((int)0x00000200),
	}
}
