/*
 * Options for creating a group, read from the Scope and Type attributes. The parameterless
 * constructor, which the serializer uses, starts at Global scope and Security type, so a missing
 * attribute keeps that default. The copy constructor copies both values.
 */
using System;
using SybeTixServer.Common.Services;

namespace SybeTixServer.XmlObjects
{
    public class CreateGroupOptionsDefinition
    {
        [System.Xml.Serialization.XmlAttribute("Scope")]
        public GroupScope Scope { get; set; }


        [System.Xml.Serialization.XmlAttribute("Type")]
        public GroupType Type { get; set; }

        public CreateGroupOptionsDefinition()
        {
            Scope = GroupScope.Global;
            Type = GroupType.Security;
        }

        public CreateGroupOptionsDefinition(CreateGroupOptionsDefinition obj)
        {
            Scope = obj.Scope;
            Type = obj.Type;
        }
    }
}
