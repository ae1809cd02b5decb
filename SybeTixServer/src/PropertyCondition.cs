using System;
using System.Xml.Serialization;

namespace SybeTixServer
{
	#region Enum PropertyConditionLinkOperator

	/// <summary>
	/// Specifies an operator to link a simple property condition with other conditions.
	/// </summary>
	public enum PropertyConditionLinkOperator
	{
		/// <summary>
		/// The XML carries the lowercase words "and" and "or".
		/// </summary>
		[XmlEnum("and")]
		And,
		[XmlEnum("or")]
		Or,
	}

	#endregion

	#region Enum PropertyConditionOperator

	/// <summary>
	/// Specifies a comparison operation for the simple property condition.
	/// </summary>
	public enum PropertyConditionOperator
	{
		/// <summary>
		/// The XmlEnum symbols, not the member names, appear in XML, so changing one alters what is
		/// read and written. Numbers 5, 7 and 11 are skipped.
		/// </summary>
		[XmlEnum("")]
		None = 0,
		[XmlEnum("=*")]
		StartsWith = 1,
		[XmlEnum("*=")]
		EndsWith = 2,
		[XmlEnum("==")]
		EqualTo = 3,
		[XmlEnum("!=")]
		NotEqualTo = 4,
		[XmlEnum("$=")]
		Regex = 6,
		[XmlEnum("??")]
		Reserved1 = 8,
		[XmlEnum("$^")]
		DoesNotStartWith = 9,
		[XmlEnum("^$")]
		DoesNotEndWith = 10,
		[XmlEnum("_/")]
		Reserved2 = 12,
		[XmlEnum("!*")]
		IsEmpty = 13,
		[XmlEnum("**")]
		IsNotEmpty = 14,
		[XmlEnum("~~")]
		Contains = 15,
		[XmlEnum("!~")]
		DoesNotContain = 16,
	}

	#endregion
}
