/*
 * A named piece of extra data attached to an operation, kept either as a typed object or as a raw
 * XML document. FromXmlObject turns the stored XML into an object when the shared Request
 * serializer can deserialize it, and keeps the document otherwise. ToXmlObject reverses this, so
 * documents the serializer does not recognize pass through unchanged.
 */
using System;
using System.IO;
using System.Xml;

namespace SybeTixServer.Workflow
{
	public class OperationExtension
	{
		public string Name
		{
			get
			{
				return _name;
			}

			set
			{
				_name = value;
			}
		}

		public object Data
		{
			get
			{
				return _data;
			}

			set
			{
				_data = value;
			}
		}


		public void FromXmlObject (SybeTixServer.XmlObjects.XmlOperationExtension o)
		{
			Name = o.Name;
			if (SybeTixServer.Requests.Request.XmlSerializer.CanDeserializeDocument (o.XmlData))
			{
				using (var sr = new StringReader (o.XmlData.OuterXml))
				{
					using (var reader = XmlReader.Create (sr))
					{
						_data = SybeTixServer.Requests.Request.XmlSerializer.Deserialize (reader);
					}
				}
			}
			else
			{
				_data = o.XmlData;
			}
		}


		public SybeTixServer.XmlObjects.XmlOperationExtension ToXmlObject()
		{
			var o = new SybeTixServer.XmlObjects.XmlOperationExtension();
			o.Name = Name;
			if (_data is XmlDocument xmlData)
			{
				o.XmlData = xmlData;
			}
			else if (_data is object)
			{
				// Objects the serializer cannot handle are refused with InvalidOperationException.
				// Null data skips this branch and leaves XmlData unset.
				if (false == SybeTixServer.Requests.Request.XmlSerializer.CanSerializeObject (_data))
				{
					throw new InvalidOperationException ();
				}
				o.XmlData = new XmlDocument();
				using (var writer = new XmlNodeWriter (o.XmlData, true))
				{
					SybeTixServer.Requests.Request.XmlSerializer.Serialize (Data, writer);
				}
			}
			return o;
		}


		private string _name;

		private object _data;
	}
}
