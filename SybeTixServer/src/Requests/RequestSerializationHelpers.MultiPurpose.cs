/*
 * Converts attribute values, attributes, controls, policy information and unified properties
 * between in-memory objects and their XML-serializable counterparts, in both directions. Outgoing
 * scalars are written as text with XmlConvert, while strings that fail IsValidXmlString and all
 * byte arrays become Base64 text marked with the Base64 flag. Incoming values are parsed by a
 * declared type rather than inferred from the text. Attribute, control and effective-policy
 * conversions use the shared _encryption object when it is set: they encrypt after building the
 * XML object and decrypt before reading it, so both directions must use the same setting.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using System.Xml;
using System.Xml.Serialization;

using SybeTixServer.XmlObjects;

namespace SybeTixServer.Requests
{
	public static partial class RequestSerializationHelpers
	{
		#region Validation Helpers
		#endregion
		#region Multi-Purpose Structure Conversion Helpers
		/// <summary>
		/// The value's runtime type chooses the text form: 42 becomes "42", true becomes "true", a
		/// DateTime is written in UTC form, and a byte array becomes Base64 with line breaks
		/// inserted. Any other type, including null, returns an object whose XmlValue was never
		/// assigned.
		/// </summary>
		public static XmlArsAttributeValue ConvertArsAttributeValueToXmlObject(object value)
		{
			XmlArsAttributeValue destination = new XmlArsAttributeValue();

			if (value is string)
			{
				string s = (string)value;
				if (IsValidXmlString(s))
				{
					destination.XmlValue = s;
				}
				else
				{
					// String contains invalid XML characters: encode with BASE64
					destination.Base64 = true;
					// Base64Specified is set together with Base64 so the flag is emitted, both
					// here and in the byte-array branch.
					destination.Base64Specified = true;
					destination.XmlValue = Base64EncodeString(s);
				}
			}
			else if (value is int)
			{
				destination.XmlValue = XmlConvert.ToString((int)value);
			}
			else if (value is DateTime)
			{
				destination.XmlValue = XmlConvert.ToString((DateTime)value, XmlDateTimeSerializationMode.Utc);
			}
			else if (value is bool)
			{
				destination.XmlValue = XmlConvert.ToString((bool)value);
			}
			else if (value is long)
			{
				destination.XmlValue = XmlConvert.ToString((long)value);
			}
			else if (value is byte[])
			{
				destination.Base64 = true;
				destination.Base64Specified = true;
				destination.XmlValue = Convert.ToBase64String((byte[])value, Base64FormattingOptions.InsertLineBreaks);
			}

			return destination;
		}

		/// <summary>
		/// The declared type, not the text, picks the parser, so type Integer with XmlValue "42"
		/// yields a boxed int 42, and malformed text makes the XmlConvert call throw. A null string
		/// becomes empty and is Base64-decoded only when flagged. OctetString needs the Base64
		/// flag; without it, as for any unlisted type, control reaches the
		/// InvalidOperationException.
		/// </summary>
		public static object ConvertXmlObjectToArsAttributeValue(XmlArsAttributeValue source, ArsAttributeType type)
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
						return Convert.FromBase64String(source.XmlValue);
					break;
				case ArsAttributeType.String:
					string s = source.XmlValue;
					if (s == null)
						s = string.Empty;
					if (source.Base64)
						s = Base64DecodeString(s);
					return s;
			}

			throw new InvalidOperationException();
		}
		#endregion
		#region ArsAttribute / XmlArsAttribute
		/// <summary>
		/// Copies name, operation and type, then converts each indexed value in order. Encryption
		/// runs last, when _encryption is set, so it sees the converted values.
		/// </summary>
		public static XmlArsAttribute ConvertArsAttributeToXmlObject(ArsAttribute source)
		{
			XmlArsAttribute destination = new XmlArsAttribute();
			destination.Name = source.Name;
			destination.Operation = source.Operation;
			destination.Type = source.Type;

			destination.Values = new XmlArsAttributeValue[source.Count];
			for (int i = 0; i < destination.Values.Length; i++)
			{
				destination.Values[i] = ConvertArsAttributeValueToXmlObject(source[i]);
			}

			// Encrypt attribute if encryption is in use
			if (_encryption != null)
			{
				destination = _encryption.EncryptXmlArsAttribute(destination);
			}

			return destination;
		}

		public static XmlArsAttribute[] ConvertArsAttributeCollectionToXmlObjectArray(ArsAttributeCollection attributes)
		{
			XmlArsAttribute[] result = new XmlArsAttribute[attributes.Count];
			int i = 0;
			foreach (ArsAttribute attribute in attributes)
			{
				result[i++] = ConvertArsAttributeToXmlObject(attribute);
			}
			return result;
		}

		/// <summary>
		/// Decryption must come first because Values, Type and Name are read from the decrypted
		/// object. A null Values array counts as empty and gives an attribute with no values; each
		/// value is parsed with the attribute's declared Type.
		/// </summary>
		public static ArsAttribute ConvertXmlObjectToArsAttribute(XmlArsAttribute source)
		{
			// Decrypt attribute if encryption is in use
			if (_encryption != null)
			{
				source = _encryption.DecryptXmlArsAttribute(source);
			}

			XmlArsAttributeValue[] srcValues = source.Values;
			if (srcValues == null)
				srcValues = EmptyArray<XmlArsAttributeValue>.Instance;

			object[] values = new object[srcValues.Length];
			for (int i = 0; i < values.Length; i++)
			{
				values[i] = ConvertXmlObjectToArsAttributeValue(srcValues[i], source.Type);
			}

			return ArsAttribute.Create(source.Name, source.Type, (IList)values, source.Operation);
		}

		/// <summary>
		/// Clears destination before anything else, so a null source leaves it empty rather than
		/// unchanged; entries are added in source order.
		/// </summary>
		public static void ConvertXmlObjectArrayToArsAttributeCollection(XmlArsAttribute[] source, ArsAttributeCollection destination)
		{
			destination.Clear();
			if (source == null) return;
			foreach (XmlArsAttribute attribute in source)
			{
				destination.Add(ConvertXmlObjectToArsAttribute(attribute));
			}
		}
		#endregion
		#region ArsAttributeName / XmlArsAttributeName

		#endregion

		#region ArsControl / XmlArsControl
		/// <summary>
		/// The XML ID comes from the control's Name. With no values, Values stays null, which the
		/// reverse converter reads as an empty list.
		/// </summary>
		public static XmlArsControl ConvertArsControlToXmlObject(ArsControl source)
		{
			XmlArsControl destination = new XmlArsControl();

			destination.ID = source.Name;

			// Convert the values
			if (source.Values.Count > 0)
			{
				destination.Values = new XmlArsAttributeValue[source.Values.Count];
				for (int i = 0; i < destination.Values.Length; i++)
				{
					// When ShoudNotBeDumped returns true, every value is replaced by the same mask
					// string, so the real content never reaches the XML object and a round trip
					// yields only mask strings.
					if (source.ShoudNotBeDumped())
					{
						destination.Values[i] = new XmlArsAttributeValue("********");
					}
					else
					{
						destination.Values[i] = new XmlArsAttributeValue(source.Values[i]);
					}
				}
			}

			// Encrypt control if encryption is in use
			if (_encryption != null)
			{
				destination = _encryption.EncryptXmlArsControl(destination);
			}

			return destination;
		}

		public static XmlArsControl[] ConvertArsControlCollectionToXmlObjectArray(ArsControlCollection controls)
		{
			XmlArsControl[] result = new XmlArsControl[controls.Count];
			int i = 0;
			foreach (ArsControl control in controls)
			{
				result[i++] = ConvertArsControlToXmlObject(control);
			}
			return result;
		}

		/// <summary>
		/// Decrypts first, then reads every value as a String, so flagged values are Base64-decoded
		/// and null ones become empty strings before the cast.
		/// </summary>
		public static ArsControl ConvertXmlObjectToArsControl(XmlArsControl source)
		{
			// Decrypt control if encryption is in use
			if (_encryption != null)
			{
				source = _encryption.DecryptXmlArsControl(source);
			}

			ArsControl result = ArsControl.Create(source.ID);

			if (source.Values != null)
			{
				foreach (XmlArsAttributeValue value in source.Values)
				{
					result.Values.Add(
						(string)ConvertXmlObjectToArsAttributeValue(value, ArsAttributeType.String));
				}
			}

			return result;
		}

		/// <summary>
		/// Same clear-then-fill rule as the attribute collection helper: a null source leaves
		/// destination empty.
		/// </summary>
		public static void ConvertXmlObjectArrayToArsControlCollection(XmlArsControl[] source, ArsControlCollection destination)
		{
			destination.Clear();
			if (source == null) return;
			foreach (XmlArsControl control in source)
			{
				destination.Add(ConvertXmlObjectToArsControl(control));
			}
		}

		#endregion
		#region ArsEffectivePolicyInformation/XmlArsEffectivePolicyInformation
		/// <summary>
		/// Type is stored as its integer value, and values go through the general value converter,
		/// so non-string values become their XmlConvert text. With no values, Values stays null,
		/// and encryption, when set, runs last.
		/// </summary>
		public static XmlArsEffectivePolicyInformation ConvertArsEffectivePolicyInformationToXmlObject(ArsEffectivePolicyInformation source)
		{
			XmlArsEffectivePolicyInformation destination = new XmlArsEffectivePolicyInformation();
			destination.AttributeName = source.AttributeName;
			destination.PolicyEntryName = source.PolicyEntryName;
			destination.PolicyObjectID = source.PolicyObjectID;
			destination.Type = (int)(source.Type);
			if (source.Values.Count > 0)
			{
				destination.Values = new XmlArsAttributeValue[source.Values.Count];
				for (int i = 0; i < destination.Values.Length; i++)
				{
					destination.Values[i] = ConvertArsAttributeValueToXmlObject(source.Values[i]);
				}
			}

			// Encrypt info if encryption is in use
			if (_encryption != null)
			{
				destination = _encryption.EncryptXmlArsEPI(destination);
			}

			return destination;
		}

		public static XmlArsEffectivePolicyInformation[] ConvertArsEffectivePolicyInformationCollectionToXmlObjectArray(ICollection<ArsEffectivePolicyInformation> allInfo)
		{
			XmlArsEffectivePolicyInformation[] result = new XmlArsEffectivePolicyInformation[allInfo.Count];
			int i = 0;
			foreach (ArsEffectivePolicyInformation effectivePolicyInformation in allInfo)
			{
				result[i++] = ConvertArsEffectivePolicyInformationToXmlObject(effectivePolicyInformation);
			}
			return result;
		}

		/// <summary>
		/// The name, entry, object ID, type and values written by the outgoing converter are all
		/// restored here.
		/// </summary>
		public static ArsEffectivePolicyInformation ConvertXmlObjectToArsEffectivePolicyInformation(XmlArsEffectivePolicyInformation source)
		{
			// Decrypt the info if encryption is in use
			if (_encryption != null)
			{
				source = _encryption.DecryptXmlArsEPI(source);
			}

			ArsEffectivePolicyInformation result = ArsEffectivePolicyInformation.Create();
			result.AttributeName = source.AttributeName;
			result.PolicyEntryName = source.PolicyEntryName;
			result.PolicyObjectID = source.PolicyObjectID;
			// Casting the stored integer back to the enum accepts any number, including ones with
			// no named member.
			result.Type = (ArsEffectivePolicyInformationType)source.Type;

			if (source.Values != null)
			{
				foreach (XmlArsAttributeValue value in source.Values)
				{
					// Values are always read as strings, so a value written from an int comes back
					// as its text, for example "42" rather than 42.
					result.Values.Add((string)ConvertXmlObjectToArsAttributeValue(value, ArsAttributeType.String));
				}
			}

			return result;
		}

		public static void ConvertXmlObjectArrayToArsEffectivePolicyInformationCollection(XmlArsEffectivePolicyInformation[] source, ICollection<ArsEffectivePolicyInformation> destination)
		{
			destination.Clear();
			if (source == null) return;
			foreach (XmlArsEffectivePolicyInformation info in source)
			{
				destination.Add(ConvertXmlObjectToArsEffectivePolicyInformation(info));
			}
		}
		#endregion
		#region ArsPolicyInformation/XmlArsPolicyInformation
		/// <summary>
		/// Copies the fields directly, with no value list and no encryption step, unlike the
		/// effective-policy converter; Type travels as an int.
		/// </summary>
		public static XmlArsPolicyInformation ConvertArsPolicyInformationToXmlObject(ArsPolicyComplianceInformation source)
		{
			return new XmlArsPolicyInformation
			{
				AttributeName = source.AttributeName,
				PolicyEntryName = source.PolicyEntryName,
				PolicyObjectID = source.PolicyObjectID,
				Type = (int)(source.Type),
				CanFix = source.CanFix,
				Message = source.Message
			};
		}

		public static XmlArsPolicyInformation[] ConvertArsPolicyInformationCollectionToXmlObjectArray(ICollection<ArsPolicyComplianceInformation> allInfo)
		{
			XmlArsPolicyInformation[] result = new XmlArsPolicyInformation[allInfo.Count];
			int i = 0;
			foreach (ArsPolicyComplianceInformation Information in allInfo)
			{
				result[i++] = ConvertArsPolicyInformationToXmlObject(Information);
			}
			return result;
		}

		/// <summary>
		/// Restores the same six fields and casts Type back to the enum.
		/// </summary>
		public static ArsPolicyComplianceInformation ConvertXmlObjectToArsPolicyInformation(XmlArsPolicyInformation source)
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

		public static void ConvertXmlObjectArrayToArsPolicyInformationCollection(XmlArsPolicyInformation[] source, ICollection<ArsPolicyComplianceInformation> destination)
		{
			destination.Clear();
			if (source == null) return;
			foreach (XmlArsPolicyInformation info in source)
			{
				destination.Add(ConvertXmlObjectToArsPolicyInformation(info));
			}
		}
		#endregion

		#region Encryption
		#endregion

		#region UnifiedProperty/XmlUnifiedProperty
		/// <summary>
		/// Rejects null, then converts each indexed value with the unified-property value
		/// converter; no encryption is applied here.
		/// </summary>
		public static XmlUnifiedProperty ConvertUnifiedPropertyToXmlObject(UnifiedProperty source)
		{
			if (source == null)
			{
				throw new ArgumentNullException("source");
			}

			XmlUnifiedProperty destination = new XmlUnifiedProperty();
			destination.Name = source.Name;
			destination.Type = source.Type;

			destination.Values = new XmlUnifiedPropertyValue[source.Count];
			for (int i = 0; i < source.Count; i++)
			{
				destination.Values[i] = ConvertUnifiedPropertyeValueToXmlObject(source[i]);
			}

			return destination;
		}

		public static UnifiedProperty ConvertXmlObjectToUnifiedProperty(XmlUnifiedProperty source)
		{
			if (source == null)
			{
				throw new ArgumentNullException("source");
			}
				
			// Each value is parsed with the property's declared Type; a null Values array yields a
			// property with no values.
			UnifiedProperty result = new UnifiedProperty(source.Name, source.Type);

			if (source.Values != null)
			{
				foreach (XmlUnifiedPropertyValue value in source.Values)
				{
					result.Values.Add(ConvertXmlObjectToUnifiedPropertyValue(value, source.Type));
				}
			}

			return result;
		}

		/// <summary>
		/// Uses the same type-based rules as the attribute value converter: 42 becomes "42", and
		/// strings with invalid XML or byte arrays become Base64. This converter sets only the
		/// Base64 flag. Unlisted types, including null, leave XmlValue unassigned.
		/// </summary>
		public static XmlUnifiedPropertyValue ConvertUnifiedPropertyeValueToXmlObject(object value)
		{
			XmlUnifiedPropertyValue destination = new XmlUnifiedPropertyValue();

			if (value is string)
			{
				string s = (string)value;
				if (IsValidXmlString(s))
				{
					destination.XmlValue = s;
				}
				else
				{
					// String contains invalid XML characters: encode with BASE64
					destination.Base64 = true;
					destination.XmlValue = Base64EncodeString(s);
				}
			}
			else if (value is int)
			{
				destination.XmlValue = XmlConvert.ToString((int)value);
			}
			else if (value is DateTime)
			{
				destination.XmlValue = XmlConvert.ToString((DateTime)value, XmlDateTimeSerializationMode.Utc);
			}
			else if (value is bool)
			{
				destination.XmlValue = XmlConvert.ToString((bool)value);
			}
			else if (value is long)
			{
				destination.XmlValue = XmlConvert.ToString((long)value);
			}
			else if (value is byte[])
			{
				destination.Base64 = true;
				destination.XmlValue = Convert.ToBase64String((byte[])value, Base64FormattingOptions.InsertLineBreaks);
			}

			return destination;
		}

		/// <summary>
		/// Mirrors the attribute value parser for UnifiedPropertyType. The declared type chooses
		/// the XmlConvert parser, Binary needs the Base64 flag, and strings default to empty and
		/// are decoded when flagged; any other case ends in InvalidOperationException.
		/// </summary>
		public static object ConvertXmlObjectToUnifiedPropertyValue(
			XmlUnifiedPropertyValue source,
			UnifiedPropertyType type)
		{
			switch (type)
			{
				case UnifiedPropertyType.Boolean:
					return XmlConvert.ToBoolean(source.XmlValue);
				case UnifiedPropertyType.DateTime:
					return XmlConvert.ToDateTime(source.XmlValue, XmlDateTimeSerializationMode.Utc);
				case UnifiedPropertyType.Integer:
					return XmlConvert.ToInt32(source.XmlValue);
				case UnifiedPropertyType.LargeInteger:
					return XmlConvert.ToInt64(source.XmlValue);
				case UnifiedPropertyType.Binary:
					if (source.Base64)
						return Convert.FromBase64String(source.XmlValue);
					break;
				case UnifiedPropertyType.String:
					string s = source.XmlValue;
					if (s == null)
						s = string.Empty;
					if (source.Base64)
						s = Base64DecodeString(s);
					return s;
			}

			throw new InvalidOperationException();
		}
		#endregion
	}
}
