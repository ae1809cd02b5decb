/*
 * Converts one XML attribute from the server into an AttributeChangeInfo. The attribute's
 * Encrypted flag decides whether the encrypted or the plain value array is read, and each value's
 * text is copied into a new list.
 */
using System.Collections.Generic;
using SybeTixServer.XmlObjects;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory
{
    public class AttributeChangeInfoBuilder : IAttributeChangeInfoBuilder
    {
        #region IAttributeChangeInfoBuilder Members

        public IAttributeChangeInfo CreateAttributeChangeInfo(XmlArsAttribute xmlAttribute)
        {
            string name = xmlAttribute.Name;
            var operation = xmlAttribute.Operation;
            var type = xmlAttribute.Type;
            bool encrypted = xmlAttribute.Encrypted;
            // Only one of the two arrays is read: an encrypted attribute ignores Values, and a
            // plain attribute ignores EncryptedValues.
            XmlArsAttributeValue[] xmlValues = encrypted ? xmlAttribute.EncryptedValues : xmlAttribute.Values;

            var values = new List<string>();
            // A null array gives an empty list, so the resulting Values is never null.
            if (xmlValues != null)
            {
                foreach (XmlArsAttributeValue xmlValue in xmlValues)
                {
                    values.Add(xmlValue.XmlValue);
                }
            }

            return new AttributeChangeInfo(name, operation, type, values, encrypted);
        }

        #endregion
    }
}
