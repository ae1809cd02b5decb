/*
 * Defines XML-serializable building blocks for Active Roles Server policies: a typed value
 * definition and several token classes. Each token class overrides GetTokenType to return one
 * fixed ArsTokenType member, so callers can tell token kinds apart without checking types. Owner
 * and workflow target tokens derive from ArsObjectToken, and script and text tokens derive from
 * ArsToken.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace SybeTixServer
{
	public class ArsValueDefinition
	{
		[XmlAttribute("valueType")]
		public ArsAttributeType ValueType
		{
			get;
			set;
		}
		/// <summary>
		/// The value is stored as the element's text, and ValueType tells how that text is to be
		/// read.
		/// </summary>
		[XmlText]
		public string ValueImage
		{
			get;
			set;
		}
	}

	[XmlRoot("PrimaryOwnerToken", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
	public class PrimaryOwnerToken : ArsObjectToken
	{
		public override ArsTokenType GetTokenType()
		{
			return ArsTokenType.PrimaryOwner;
		}
	}
	[XmlRoot("ScriptToken", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
	public class ScriptToken : ArsToken
	{
		[XmlIgnore()]
		public Guid ModuleGuid
		{
			get;
			set;
		}
		/// <summary>
		/// The serializer reads and writes the module GUID through this string. The setter rejects
		/// null or empty text with ArgumentNullException, and the Guid constructor throws
		/// FormatException for text that is not a GUID.
		/// </summary>
		[XmlAttribute("moduleGuid")]
		public string ModuleGuidString
		{
			get
			{
				return ModuleGuid.ToString();
			}
			set
			{
				if (string.IsNullOrEmpty(value))
					throw new ArgumentNullException("value");
				else
					ModuleGuid = new Guid(value);
			}
		}
		[XmlAttribute("functionName")]
		public string FunctionName
		{
			get;
			set;
		}

		public override ArsTokenType GetTokenType()
		{
			return ArsTokenType.Script;
		}
	}
	[XmlRoot("SecondaryOwnerToken", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
	public class SecondaryOwnerToken : ArsObjectToken
	{
		public override ArsTokenType GetTokenType()
		{
			return ArsTokenType.SecondaryOwner;
		}
	}
	[XmlRoot("TextToken", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
	public class TextToken : ArsToken
	{
		public TextToken()
		{
		}
		public TextToken(string value)
		{
			Text = value;
		}
		[XmlElement("Text")]
		public string Text
		{
			get;
			set;
		}
		[XmlAttribute("TextTokenType")]
		public TextTokenType Type
		{
			get;
			set;
		}

		public override ArsTokenType GetTokenType()
		{
			return ArsTokenType.Text;
		}
	}
	[XmlRoot("WorkflowTargetToken", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
	public class WorkflowTargetToken : ArsObjectToken
	{
		public override ArsTokenType GetTokenType()
		{
			return ArsTokenType.WorkflowTarget;
		}
	}
}
