using System.Xml.Serialization;

namespace SybeTixServer
{
	/// <summary>
	/// A piece of a rule (object name, property value, search scope): a literal text, a script
	/// call or a reference to an object of the workflow. XmlInclude lets an ArsToken[] carry each kind.
	/// </summary>
	[XmlInclude(typeof(TextToken))]
	[XmlInclude(typeof(ScriptToken))]
	[XmlInclude(typeof(WorkflowTargetToken))]
	[XmlInclude(typeof(PrimaryOwnerToken))]
	[XmlInclude(typeof(SecondaryOwnerToken))]
	public abstract class ArsToken
	{
		public abstract ArsTokenType GetTokenType();
	}

	/// <summary>
	/// A token that stands for a directory object (the workflow target, its primary or secondary owner).
	/// </summary>
	public abstract class ArsObjectToken : ArsToken
	{
	}
}
