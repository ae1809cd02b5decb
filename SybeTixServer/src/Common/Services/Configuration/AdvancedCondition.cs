/*
 * Models a tree of conditions that round-trips through XML with one shared XmlSerializer. Each
 * node keeps its children in a private list. Code reaches that list through Subconditions, while
 * the serializer reads and writes SubconditionsArray, with each child's concrete type chosen by
 * its element name. ToXml writes indented XML without a declaration, and FromXml reads it back as
 * the subclass the root names.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace SybeTixServer.Common.Services.Configuration {
	/// <summary>
	/// The XmlInclude list lets the serializer built for the abstract base write and read derived
	/// root types, marked with an xsi:type attribute.
	/// </summary>
	[XmlInclude(typeof(TokenCondition))]
	[XmlInclude(typeof(PropertyCondition))]
	[XmlInclude(typeof(ScriptCondition))]
	[XmlInclude(typeof(AndAdvancedCondition))]
	[XmlInclude(typeof(OrAdvancedCondition))]
	[XmlInclude(typeof(NotAndAdvancedCondition))]
	[XmlInclude(typeof(NotOrAdvancedCondition))]
	public abstract class AdvancedCondition {
		private static readonly XmlSerializer _serializer = new XmlSerializer(typeof(AdvancedCondition));

		private readonly IList<AdvancedCondition> _subconditions = new List<AdvancedCondition>();

		protected AdvancedCondition() {
		}

		[XmlIgnore]
		public IList<AdvancedCondition> Subconditions {
			get { return _subconditions; }
		}

		[XmlElement("TokenCondition", typeof(TokenCondition))]
		[XmlElement("NotAnd", typeof(NotAndAdvancedCondition))]
		[XmlElement("And", typeof(AndAdvancedCondition))]
		[XmlElement("Or", typeof(OrAdvancedCondition))]
		[XmlElement("PropertyCondition", typeof(PropertyCondition))]
		[XmlElement("NotOr", typeof(NotOrAdvancedCondition))]
		[XmlElement("ScriptCondition", typeof(ScriptCondition))]
		public AdvancedCondition[] SubconditionsArray {
			// Returns a fresh copy, so changing the array does not change the node; add or remove
			// children through Subconditions.
			get {
				AdvancedCondition[] result = new AdvancedCondition[_subconditions.Count];
				_subconditions.CopyTo(result, 0);
				return result;
			}
			set {
				// Replaces all children; a null array leaves the node with none.
				if (_subconditions.Count > 0) {
					_subconditions.Clear();
				}
				if (value == null) {
					return;
				}
				foreach (AdvancedCondition condition in value) {
					_subconditions.Add(condition);
				}
			}
		}

		public string ToXml() {
			StringBuilder builder = new StringBuilder();
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Indent = true;
			settings.OmitXmlDeclaration = true;
			// The writer is disposed before builder is read so its buffered output is flushed into
			// it.
			using (XmlWriter writer = XmlWriter.Create(builder, settings)) {
				ToXml(writer);
			}
			return builder.ToString();
		}

		public void ToXml(XmlWriter destination) {
			_serializer.Serialize(destination, this);
		}

		public static AdvancedCondition FromXml(XmlReader source) {
			return (AdvancedCondition)_serializer.Deserialize(source);
		}

		public static AdvancedCondition FromXml(string xml) {
			using (StringReader stringReader = new StringReader(xml)) {
				using (XmlTextReader xmlReader = new XmlTextReader(stringReader)) {
					// With no resolver the reader does not fetch external resources named in the
					// input.
					xmlReader.XmlResolver = null;
					return FromXml(xmlReader);
				}
			}
		}
	}

	public class NotAndAdvancedCondition : AdvancedCondition {
	}

	public class NotOrAdvancedCondition : AdvancedCondition {
	}

	public class TokenCondition : AdvancedCondition {
	}
}
