/*
 * Converts one XML attribute into an AttributeChangeInfo. Values come from EncryptedValues when
 * the attribute is marked encrypted and from Values otherwise. A null value array gives an empty
 * list, and each value's XmlValue string is taken as is.
 */
using System.Collections.Generic;
using SybeTixServer.XmlObjects;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory
{
	public class AttributeChangeInfoBuilder : IAttributeChangeInfoBuilder
	{
		public IAttributeChangeInfo CreateAttributeChangeInfo(XmlArsAttribute xmlAttribute)
		{
			var name = xmlAttribute.Name;
			var operation = xmlAttribute.Operation;
			var type = xmlAttribute.Type;
			var encrypted = xmlAttribute.Encrypted;
			var xmlValues = encrypted
				? xmlAttribute.EncryptedValues
				: xmlAttribute.Values;

			var values = new List<string>();
			if (xmlValues != null)
			{
				foreach (var xmlValue in xmlValues)
				{
					values.Add(xmlValue.XmlValue);
				}
			}

			return new AttributeChangeInfo(name, operation, type, values, encrypted);
		}
	}
}
