/*
 * Converts parameter values between in-memory objects and XML objects, with the conversion chosen
 * by the syntax string. DateTime, ObjectGUID and SID map to DateTime, Guid and SecurityIdentifier,
 * and any other syntax keeps the raw string. On output, a SecureString value that is not yet
 * encrypted is encrypted when an encryption service is set, and the placeholder replaces its plain
 * text. On input, encrypted values are never decrypted: Value holds the placeholder and
 * EncryptedValue carries the stored form. The definition-level methods apply the single-value
 * conversions to every entry, null entries included.
 */
using System;
using System.Security.Principal;
using System.Xml;

using SybeTixServer.Requests;
using SybeTixServer.XmlObjects;

namespace SybeTixServer.Common.Services.Configuration
{
	public class WorkflowParametersSerializationHelper
	{
		// Place holder for encrypted value
		public const string EncryptedPlaceHolder = "********";

		public static XmlWorkflowParameterValue ConvertWorkflowParameterValueToXmlObject(WorkflowParameterValue value, string syntax)
		{
			if (value == null)
				throw new ArgumentNullException("value");

			XmlWorkflowParameterValue xmlObj = new XmlWorkflowParameterValue();

			xmlObj.IsEncrypted = value.IsEncrypted;
			xmlObj.EncryptedValue = value.EncryptedValue;

			// The string form is set first. An unencrypted SecureString therefore stays in plain
			// text when no encryption service is available.
			xmlObj.Value = ConvertParameterValueToString(value.Value, syntax);

			// A value already flagged as encrypted keeps its EncryptedValue as it is, so it is not
			// encrypted a second time.
			if (syntax == "SecureString" && ! value.IsEncrypted)
			{
				var encryption = RequestSerializationHelpers.Encryption;

				if (encryption != null)
				{
					// The placeholder replaces the plain text, so only the encrypted form is
					// written out.
					xmlObj.Value = EncryptedPlaceHolder;
					xmlObj.IsEncrypted = true;
					xmlObj.EncryptedValue = encryption.EncryptString(value.Value as string);
				}
			}
			
			return xmlObj;
		}

		public static WorkflowParameterValue ConvertWorkflowParameterValueFromXmlObject(XmlWorkflowParameterValue xmlObject, string syntax)
		{
			if (xmlObject == null)
				throw new ArgumentNullException("xmlObject");

			// An empty syntax passes this check, but for an unencrypted value
			// ConvertStringToParameterValue then throws ArgumentException.
			if (syntax == null)
				throw new ArgumentNullException("syntax");

			WorkflowParameterValue value = new WorkflowParameterValue();

			value.IsEncrypted = xmlObject.IsEncrypted;

			// Encrypted values skip type conversion, so Value is the placeholder string even for
			// typed syntaxes.
			if (xmlObject.IsEncrypted)
			{
				value.Value = EncryptedPlaceHolder;
				value.EncryptedValue = xmlObject.EncryptedValue;
			}
			else
			{
				value.Value = ConvertStringToParameterValue(xmlObject.Value, syntax);
			}

			return value;
		}

		public static XmlWorkflowParameterValueDefinition ConvertWorkflowParameterValueDefinitionToXmlObject(
			WorkflowParameterValueDefinition valueDefinition, string syntax)
		{
			if (valueDefinition == null)
				throw new ArgumentNullException("valueDefinition");

			XmlWorkflowParameterValueDefinition xmlObject =
				new XmlWorkflowParameterValueDefinition();

			xmlObject.IsScriptSource = valueDefinition.IsScriptSource;
			xmlObject.ScriptGuid = valueDefinition.ScriptGuid;
			xmlObject.Function = valueDefinition.Function;
			
			foreach (WorkflowParameterValue value in valueDefinition.Values)
	        {
				xmlObject.Values.Add(ConvertWorkflowParameterValueToXmlObject(value, syntax));
	        }

			return xmlObject;
		}

		public static WorkflowParameterValueDefinition ConvertWorkflowParameterValueDefinitionFromXmlObject(
			XmlWorkflowParameterValueDefinition xmlObject, string syntax)
		{
			if (xmlObject == null)
				throw new ArgumentNullException("xmlObject");

			WorkflowParameterValueDefinition valueDefinition =
				new WorkflowParameterValueDefinition();

			valueDefinition.IsScriptSource = xmlObject.IsScriptSource;
			valueDefinition.ScriptGuid = xmlObject.ScriptGuid;
			valueDefinition.Function = xmlObject.Function;

			foreach (XmlWorkflowParameterValue xmlValue in xmlObject.Values)
			{
				valueDefinition.Values.Add(ConvertWorkflowParameterValueFromXmlObject(xmlValue, syntax));
			}

			return valueDefinition;
		}

		public static object ConvertStringToParameterValue(string value, string syntax)
		{
			// Null or empty syntax throws ArgumentException here, whereas
			// ConvertParameterValueToString accepts an empty syntax.
			if (string.IsNullOrEmpty(syntax))
				throw new ArgumentException("syntax");

			if (value == null)
				return null;

			if (syntax == "DateTime")
			{
				// Utc mode converts the parsed time to UTC, so an input with an offset is shifted
				// to match.
				return XmlConvert.ToDateTime(value, XmlDateTimeSerializationMode.Utc);
			}
			else if (syntax == "ObjectGUID")
			{
				return XmlConvert.ToGuid(value);
			}
			else if (syntax == "SID")
			{
				return new SecurityIdentifier(value);
			}

			// Any other syntax, SecureString included, returns the string unchanged.
			return value;
		}

		public static string ConvertParameterValueToString(object value, string syntax)
		{
			if (syntax == null)
				throw new ArgumentNullException("syntax");

			if (value == null)
				return null;

			// Each case also checks the runtime type. A value of another type, such as a string
			// under DateTime, falls through to ToString.
			if (syntax == "DateTime" && value is DateTime)
			{
				return XmlConvert.ToString((DateTime)value, XmlDateTimeSerializationMode.Utc);
			}
			else if (syntax == "ObjectGUID" && value is Guid)
			{
				return XmlConvert.ToString((Guid)value);
			}
			else if (syntax == "SID" && value is SecurityIdentifier)
			{
				return value.ToString();
			}

			return value.ToString();
		}

		public static string GetParameterValueForReport(object value, string syntax)
		{
			if (syntax == null)
				throw new ArgumentNullException("syntax");
			
			// SecureString is always masked, whatever the value, even null.
			if (syntax == "SecureString")
			{
				return EncryptedPlaceHolder;
			}

			return ConvertParameterValueToString(value, syntax);
		}
	}
}
