/*
 * Holds an identifier and an XML document payload and converts them to and from the
 * XmlApplicationData transfer object. When converting back, a missing identifier on the transfer
 * object becomes Guid.Empty.
 */
using System;
using System.Xml;
using SybeTixServer.XmlObjects;

namespace SybeTixServer.Workflow
{
	public class ApplicationData
	{
		public Guid Guid
		{
			get { return _guid; }
			set { _guid = value; }
		}

		public XmlDocument Data
		{
			get { return _data; }
			set { _data = value; }
		}

		public XmlApplicationData ToXmlObject()
		{
			return new XmlApplicationData
			{
				Guid = this._guid,
				Data = this._data,
			};
		}

		/// <summary>
		/// A null Guid on the XML object maps to Guid.Empty, so once converted, an absent
		/// identifier and an empty one can no longer be told apart.
		/// </summary>
		public static ApplicationData FromXmlObject(XmlApplicationData xmlApplicationData)
		{
			return new ApplicationData
			{
				Guid = xmlApplicationData.Guid.HasValue
					? xmlApplicationData.Guid.Value
					: Guid.Empty,
				Data = xmlApplicationData.Data,
			};
		}

		private Guid _guid;
		private XmlDocument _data;
	}
}
