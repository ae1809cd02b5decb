/*
 * Carries a single attribute name in the name XML attribute, as listed in get and search requests.
 */
using System;
using System.Xml.Serialization;

namespace SybeTixServer.XmlObjects
{
    [XmlRootAttribute("AttributeName", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public sealed class XmlArsAttributeName
    {

        [XmlAttributeAttribute("name")]
        public String Name;

    }
}
