/*
 * Base class that gives XML objects a Version element and turns its text into an
 * ObjectModelVersioning through Parse.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace SybeTixServer.XmlObjects
{
	public abstract class XmlArsVersioningSupport
	{
		[XmlElement("Version")]
		public string Version
		{
			get;
			set;
		}

        public ObjectModelVersioning GetVersion()
        {
            return ObjectModelVersioning.Parse(Version);
        }
	}
}
