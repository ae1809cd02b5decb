/*
 * Keeps a user's attributes in a dictionary keyed by attribute name and exposes them to XML
 * serialization as an array.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using SybeTixServer.XmlObjects;

namespace SybeTixServer.Workflow
{
	[XmlRoot("userState", Namespace = XmlSchemaDefinition.XmlNamespaceUri)]
	public class UserState
	{
		private readonly Dictionary<String, XmlArsAttribute> _attributes = new Dictionary<String, XmlArsAttribute>(AttributeNameEqualityComparer.IgnoreCase);
		
		[XmlArray("Attributes"), XmlArrayItem("Attribute")]
		public XmlArsAttribute[] Attributes
		{
			get
			{
				var arry = new XmlArsAttribute[_attributes.Count];
				_attributes.Values.CopyTo(arry, 0);
				return arry;
			}
			set
			{
				// Replaces all entries. A null array throws, and Dictionary.Add throws when two
				// attributes have names that the comparer treats as equal.
				_attributes.Clear();
				foreach (var item in value)
				{
					_attributes.Add(item.Name, item);
				}
			}
		}

		[XmlIgnoreAttribute]
		public Dictionary<String, XmlArsAttribute> AttributeCollection
		{
			get { return _attributes; }
		}
	}
}
