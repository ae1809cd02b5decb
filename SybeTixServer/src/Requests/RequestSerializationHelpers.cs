/*
 * Converts attribute, control and policy objects to and from their XML-serializable forms.
 * Outbound methods build the Xml* objects value by value and then pass attribute, control and
 * effective-policy results through the shared _encryption hook. Inbound methods undo the hook
 * first and then decode values by declared type. Strings that cannot appear in XML travel as
 * Base64 of two little-endian bytes per char, and the Base64 flag tells the reader to reverse
 * this. Each collection reader clears its destination before filling it, and the encryption
 * setting is static, so it applies to every call in the process.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using SybeTixServer.XmlObjects;

namespace SybeTixServer.Requests
{
    public static partial class RequestSerializationHelpers
    {
        /// <summary>
        /// Shared by every conversion in both directions; null means objects pass through
        /// unchanged. Encoded data only decodes correctly when the same hook, or none, is in effect
        /// on both sides.
        /// </summary>
        private static IXmlObjectEncryption _encryption;

        #region Base64 string encoding/decoding

        /// <summary>
        /// Writes each UTF-16 code unit as its low byte then its high byte, so the byte array is
        /// exactly twice the string length, then Base64-encodes it with a line break every 76
        /// characters. Example: "A" (0x0041) gives bytes 0x41 0x00 and the text QQA=. Surrogate
        /// halves are copied as separate units, so any string round-trips through
        /// Base64DecodeString.
        /// </summary>
        public static string Base64EncodeString(string s)
        {
            byte[] bytes = new byte[s.Length * 2];
            int index = 0;

            foreach (char c in s)
            {
                bytes[index++] = (byte)(c & 0xFF);
                bytes[index++] = (byte)((c & 0xFF00) >> 8);
            }

            return Convert.ToBase64String(bytes, Base64FormattingOptions.InsertLineBreaks);
        }

        /// <summary>
        /// Reverses Base64EncodeString. The Base64 decoder skips the line breaks the encoder
        /// inserted, and each pair of bytes becomes one char, low byte first. An odd byte count
        /// cannot come from that encoder and is rejected with ArgumentException.
        /// </summary>
        public static string Base64DecodeString(string s)
        {
            byte[] bytes = Convert.FromBase64String(s);
            if ((bytes.Length & 1) != 0)
                throw new ArgumentException();

            char[] chars = new char[bytes.Length / 2];
            int index = 0;
            for (int i = 0; i < chars.Length; i++)
            {
                byte b1 = bytes[index++];
                byte b2 = bytes[index++];
                // b2 becomes the high byte; for bytes 0x41 0x00 this gives 0x0041, which is 'A'.
                chars[i] = (char)(b1 | (b2 << 8));
            }

            return new string(chars);
        }

        public static bool IsValidXmlString(string s)
        {
            for (int index = 0; index < s.Length; ++index)
            {
                char ch = s[index];
                if ((int)ch >= 32 && (int)ch <= 55295)
                {
                    continue;
                }

                if ((int)ch == 9 ||
                    (int)ch == 10 ||
                    (int)ch == 13)
                {
                    continue;
                }

                if ((int)ch >= 57344 && (int)ch <= 65533)
                {
                    continue;
                }

                // Check if it's a valid UTF-16 surrogate pair.

                if (++index >= s.Length)
                {
                    // A char that was not accepted above needs a partner, and there is none at the
                    // end of the string.
                    return false;
                }

                // The index was already advanced, so this reads the char after ch, and the next
                // loop pass starts after it and does not check it again.
                char low = s[index];
                if (!char.IsSurrogatePair(ch, low))
                {
                    // Catches control chars, 0xFFFE, 0xFFFF, a lone low surrogate, and a high
                    // surrogate followed by anything other than a low one.
                    return false;
                }

                int utf32 = char.ConvertToUtf32(ch, low);
                if (utf32 < 65536 || utf32 > 1114111)
                {
                    return false;
                }
            }

            return true;
        }

        #endregion

        #region XML (de)serialization: general functions

        /// <summary>
        /// Picks the wire form from the runtime type. A string goes as plain text when
        /// IsValidXmlString accepts it and otherwise through Base64EncodeString. int, long and bool
        /// use XmlConvert's culture-independent text, a DateTime is written as UTC, and a byte
        /// array is always plain Base64. A null value or one of any other type leaves XmlValue
        /// unassigned.
        /// </summary>
        public static XmlArsAttributeValue ConvertArsAttributeValueToXmlObject(Request request, object value)
        {
            XmlArsAttributeValue result = new XmlArsAttributeValue();

            if (value is string)
            {
                string stringValue = (string)value;
                if (IsValidXmlString(stringValue))
                {
                    result.XmlValue = stringValue;
                }
                else
                {
                    // The Base64 flag tells ConvertXmlObjectToArsAttributeValue to decode with
                    // Base64DecodeString; Base64Specified is set alongside it.
                    result.Base64 = true;
                    result.Base64Specified = true;
                    result.XmlValue = Base64EncodeString(stringValue);
                }
            }
            else if (value is int)
            {
                result.XmlValue = XmlConvert.ToString((int)value);
            }
            else if (value is DateTime)
            {
                result.XmlValue = XmlConvert.ToString((DateTime)value, XmlDateTimeSerializationMode.Utc);
            }
            else if (value is bool)
            {
                result.XmlValue = XmlConvert.ToString((bool)value);
            }
            else if (value is long)
            {
                result.XmlValue = XmlConvert.ToString((long)value);
            }
            else if (value is byte[])
            {
                result.Base64 = true;
                result.Base64Specified = true;
                result.XmlValue = Convert.ToBase64String((byte[])value, Base64FormattingOptions.InsertLineBreaks);
            }

            return result;
        }

        #region XmlArsAttributeValue (de)serialization

        /// <summary>
        /// Parses by the declared attribute type, not by what the text looks like, and consults the
        /// Base64 flag only for OctetString and String. OctetString without the flag, and any type
        /// not listed, reach the InvalidOperationException at the end. XmlConvert parse errors are
        /// thrown to the caller.
        /// </summary>
        public static object ConvertXmlObjectToArsAttributeValue(XmlArsAttributeValue source, ArsAttributeType type, Request request)
        {
            switch (type)
            {
                case ArsAttributeType.Boolean:
                    return XmlConvert.ToBoolean(source.XmlValue);
                case ArsAttributeType.DateTime:
                    return XmlConvert.ToDateTime(source.XmlValue, XmlDateTimeSerializationMode.Utc);
                case ArsAttributeType.Integer:
                    return XmlConvert.ToInt32(source.XmlValue);
                case ArsAttributeType.LargeInteger:
                    return XmlConvert.ToInt64(source.XmlValue);
                case ArsAttributeType.OctetString:
                    if (source.Base64)
                    {
                        return Convert.FromBase64String(source.XmlValue);
                    }
                    break;
                case ArsAttributeType.String:
                    string s = source.XmlValue;
                    // A missing value reads as an empty string, so the String path, which control
                    // and policy values also use, never returns null.
                    if (s == null)
                        s = string.Empty;
                    if (source.Base64)
                    {
                        s = Base64DecodeString(s);
                    }
                    return s;
            }

            throw new InvalidOperationException();
        }

        #endregion

        #region XmlArsAttribute (de)serialization

        /// <summary>
        /// Each value goes through ConvertArsAttributeValueToXmlObject, and only the finished
        /// attribute is handed to the encryption hook, which returns the object that is used from
        /// then on.
        /// </summary>
        public static XmlArsAttribute ConvertArsAttributeToXmlObject(Request request, ArsAttribute source)
        {
            XmlArsAttribute result = new XmlArsAttribute();
            result.Name = source.Name;
            result.Operation = source.Operation;
            result.Type = source.Type;
            result.Values = new XmlArsAttributeValue[source.Count];
            for (int i = 0; i < result.Values.Length; i++)
            {
                result.Values[i] = ConvertArsAttributeValueToXmlObject(request, source[i]);
            }

            if (_encryption != null)
                result = _encryption.EncryptXmlArsAttribute(result);

            return result;
        }

        /// <summary>
        /// Keeps the collection's enumeration order; every element goes through
        /// ConvertArsAttributeToXmlObject and therefore through encryption.
        /// </summary>
        public static XmlArsAttribute[] ConvertArsAttributeCollectionToXmlObjectArray(Request request, ArsAttributeCollection attributes)
        {
            XmlArsAttribute[] xmlAttributes = new XmlArsAttribute[attributes.Count];
            int i = 0;
            foreach (ArsAttribute attribute in attributes)
            {
                xmlAttributes[i++] = ConvertArsAttributeToXmlObject(request, attribute);
            }

            return xmlAttributes;
        }

        /// <summary>
        /// Decrypts before reading any field, mirroring the encode order, then parses every value
        /// using the attribute's own Type. A null Values array yields an attribute with no values.
        /// </summary>
        public static ArsAttribute ConvertXmlObjectToArsAttribute(XmlArsAttribute source, Request request)
        {
            if (_encryption != null)
                source = _encryption.DecryptXmlArsAttribute(source);

            XmlArsAttributeValue[] sourceValues = source.Values;
            if (sourceValues == null)
                sourceValues = EmptyArray<XmlArsAttributeValue>.Instance;

            object[] arrayValue = new object[sourceValues.Length];
            for (int i = 0; i < arrayValue.Length; i++)
            {
                arrayValue[i] = ConvertXmlObjectToArsAttributeValue(sourceValues[i], source.Type, request);
            }

            return ArsAttribute.Create(source.Name, source.Type, arrayValue, source.Operation);
        }

        public static void ConvertXmlObjectArrayToArsAttributeCollection(XmlArsAttribute[] source, ArsAttributeCollection destination, Request request)
        {
            // Replaces rather than appends: the destination is emptied first, so a null source
            // leaves it empty.
            destination.Clear();
            if (source == null)
                return;

            foreach (XmlArsAttribute xmlAttribute in source)
            {
                destination.Add(ConvertXmlObjectToArsAttribute(xmlAttribute, request));
            }
        }

        #endregion

        #region XmlArsAttributeName (de)serialization

        public static XmlArsAttributeName ConvertArsAttributeNameToXmlObject(string source)
        {
            XmlArsAttributeName result = new XmlArsAttributeName();
            result.Name = source;
            return result;
        }

        public static XmlArsAttributeName[] ConvertArsAttributeNameCollectionToXmlObjectArray(ArsAttributeNameCollection attributeNames)
        {
            XmlArsAttributeName[] attributeName = new XmlArsAttributeName[attributeNames.Count];
            int i = 0;

            foreach (string name in attributeNames)
            {
                attributeName[i++] = ConvertArsAttributeNameToXmlObject(name);
            }

            return attributeName;
        }

        public static void ConvertXmlObjectArrayToArsAttributeNameCollection(XmlArsAttributeName[] source, ArsAttributeNameCollection destination)
        {
            destination.Clear();
            if (source == null)
                return;

            foreach (XmlArsAttributeName xmlName in source)
            {
                // Names that deserialized as null are skipped rather than added.
                if (xmlName.Name != null)
                    destination.Add(xmlName.Name);
            }
        }

        #endregion

        #region XmlArsControl (de)serialization

        /// <summary>
        /// The control's Name travels as the XML ID. Values stays null when there are none, and
        /// each string is wrapped with the XmlArsAttributeValue constructor rather than
        /// ConvertArsAttributeValueToXmlObject.
        /// </summary>
        public static XmlArsControl ConvertArsControlToXmlObject(Request request, ArsControl source)
        {
            XmlArsControl result = new XmlArsControl();
            result.ID = source.Name;

            if (source.Values.Count > 0)
            {
                result.Values = new XmlArsAttributeValue[source.Values.Count];
                for (int i = 0; i < result.Values.Length; i++)
                {
                    result.Values[i] = new XmlArsAttributeValue(source.Values[i]);
                }
            }

            if (_encryption != null)
                result = _encryption.EncryptXmlArsControl(result);

            return result;
        }

        public static XmlArsControl[] ConvertArsControlCollectionToXmlObjectArray(Request request, ArsControlCollection controls)
        {
            XmlArsControl[] xmlControls = new XmlArsControl[controls.Count];
            int i = 0;
            foreach (ArsControl control in controls)
            {
                xmlControls[i++] = ConvertArsControlToXmlObject(request, control);
            }

            return xmlControls;
        }

        /// <summary>
        /// Decrypts first, then rebuilds the control from its ID. Every value is read through the
        /// String path, so a Base64 flag on any value is decoded and a missing value becomes an
        /// empty string.
        /// </summary>
        public static ArsControl ConvertXmlObjectToArsControl(XmlArsControl source, Request request)
        {
            if (_encryption != null)
                source = _encryption.DecryptXmlArsControl(source);

            ArsControl result = ArsControl.Create(source.ID);

            if (source.Values != null)
                foreach (XmlArsAttributeValue xmlValue in source.Values)
                {
                    result.Values.Add((string)ConvertXmlObjectToArsAttributeValue(xmlValue, ArsAttributeType.String, request));
                }

            return result;
        }

        public static void ConvertXmlObjectArrayToArsControlCollection(XmlArsControl[] source, ArsControlCollection destination, Request request)
        {
            // Like the attribute reader, this clears the destination before adding, and a null
            // source leaves it empty.
            destination.Clear();
            if (source == null)
                return;

            foreach (XmlArsControl xmlControl in source)
            {
                destination.Add(ConvertXmlObjectToArsControl(xmlControl, request));
            }
        }

        #endregion

        #region XmlArsEffectivePolicyInformation (de)serialization

        /// <summary>
        /// Type travels as its int value and is cast back on read, so the enum numbers must stay
        /// stable. As with controls, Values stays null when empty, and the result then passes
        /// through the encryption hook.
        /// </summary>
        public static XmlArsEffectivePolicyInformation ConvertArsEffectivePolicyInformationToXmlObject(Request request, ArsEffectivePolicyInformation source)
        {
            XmlArsEffectivePolicyInformation result = new XmlArsEffectivePolicyInformation();
            result.AttributeName = source.AttributeName;
            result.PolicyEntryName = source.PolicyEntryName;
            result.PolicyObjectID = source.PolicyObjectID;
            result.Type = (int)source.Type;

            if (source.Values.Count > 0)
            {
                result.Values = new XmlArsAttributeValue[source.Values.Count];
                for (int i = 0; i < result.Values.Length; i++)
                {
                    result.Values[i] = new XmlArsAttributeValue(source.Values[i]);
                }
            }
            if (_encryption != null)
                result = _encryption.EncryptXmlArsEPI(result);
            return result;
        }

        public static XmlArsEffectivePolicyInformation[] ConvertArsEffectivePolicyInformationCollectionToXmlObjectArray(Request request, ICollection<ArsEffectivePolicyInformation> allInfo)
        {
            // The array is sized from Count, and results are stored in enumeration order.
            XmlArsEffectivePolicyInformation[] xmlCollection = new XmlArsEffectivePolicyInformation[allInfo.Count];
            int i = 0;
            foreach (ArsEffectivePolicyInformation info in allInfo)
            {
                xmlCollection[i++] = ConvertArsEffectivePolicyInformationToXmlObject(request, info);
            }

            return xmlCollection;
        }

        /// <summary>
        /// Decrypts before copying fields back; values are decoded as strings in the same way as
        /// control values.
        /// </summary>
        public static ArsEffectivePolicyInformation ConvertXmlObjectToArsEffectivePolicyInformation(XmlArsEffectivePolicyInformation source, Request request)
        {
            if (_encryption != null)
                source = _encryption.DecryptXmlArsEPI(source);

            ArsEffectivePolicyInformation result = ArsEffectivePolicyInformation.Create();
            result.AttributeName = source.AttributeName;
            result.PolicyEntryName = source.PolicyEntryName;
            result.PolicyObjectID = source.PolicyObjectID;
            result.Type = (ArsEffectivePolicyInformationType)source.Type;

            if (source.Values != null)
                foreach (XmlArsAttributeValue xmlValue in source.Values)
                {
                    result.Values.Add((string)ConvertXmlObjectToArsAttributeValue(xmlValue, ArsAttributeType.String, request));
                }

            return result;
        }

        public static void ConvertXmlObjectArrayToArsEffectivePolicyInformationCollection(XmlArsEffectivePolicyInformation[] source, ICollection<ArsEffectivePolicyInformation> destination, Request request)
        {
            destination.Clear();
            if (source == null)
                return;

            foreach (XmlArsEffectivePolicyInformation info in source)
            {
                destination.Add(ConvertXmlObjectToArsEffectivePolicyInformation(info, request));
            }
        }

        #endregion

        #region XmlArsPolicyInformation (de)serialization

        /// <summary>
        /// Unlike the effective-policy form, compliance information carries no values and never
        /// passes through the encryption hook; fields are copied straight across, with Type stored
        /// as its int value.
        /// </summary>
        public static XmlArsPolicyInformation ConvertArsPolicyInformationToXmlObject(Request request, ArsPolicyComplianceInformation source)
        {
            XmlArsPolicyInformation result = new XmlArsPolicyInformation();
            result.AttributeName = source.AttributeName;
            result.PolicyEntryName = source.PolicyEntryName;
            result.PolicyObjectID = source.PolicyObjectID;
            result.Type = (int)source.Type;
            result.CanFix = source.CanFix;
            result.Message = source.Message;

            return result;
        }

        public static XmlArsPolicyInformation[] ConvertArsPolicyInformationCollectionToXmlObjectArray(Request request, ICollection<ArsPolicyComplianceInformation> allInfo)
        {
            XmlArsPolicyInformation[] xmlCollection = new XmlArsPolicyInformation[allInfo.Count];
            int i = 0;
            foreach (ArsPolicyComplianceInformation info in allInfo)
            {
                xmlCollection[i++] = ConvertArsPolicyInformationToXmlObject(request, info);
            }

            return xmlCollection;
        }

        /// <summary>
        /// The int Type is cast back without a range check, so a number with no named member yields
        /// an unnamed enum value.
        /// </summary>
        public static ArsPolicyComplianceInformation ConvertXmlObjectToArsPolicyInformation(XmlArsPolicyInformation source, Request request)
        {
            ArsPolicyComplianceInformation result = ArsPolicyComplianceInformation.Create();
            result.AttributeName = source.AttributeName;
            result.PolicyEntryName = source.PolicyEntryName;
            result.PolicyObjectID = source.PolicyObjectID;
            result.Type = (ArsPolicyComplianceInformationType)source.Type;
            result.CanFix = source.CanFix;
            result.Message = source.Message;

            return result;
        }

        public static void ConvertXmlObjectArrayToArsPolicyInformationCollection(XmlArsPolicyInformation[] source, ICollection<ArsPolicyComplianceInformation> destination, Request request)
        {
            // Empties the destination before filling it; a null source leaves it empty.
            destination.Clear();
            if (source == null)
                return;

            foreach (XmlArsPolicyInformation info in source)
            {
                destination.Add(ConvertXmlObjectToArsPolicyInformation(info, request));
            }
        }

        #endregion

        /// <summary>
        /// The backing field is static, so setting this changes every later conversion in the
        /// process; null turns encryption and decryption off.
        /// </summary>
        public static IXmlObjectEncryption Encryption
        {
            get { return _encryption; }
            set { _encryption = value; }
        }
        #endregion
    }
}
