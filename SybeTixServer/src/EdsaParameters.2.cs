/*
 * Holds key-value parameters that are stored as multi-valued attribute strings, each one a single
 * XML element such as "<a>b</a>", whose element name is the key and whose text is the value.
 * FromArsAttribute and FromStringArray parse those strings into the dictionary. ToStringArray and
 * ToArsAttribute write each entry back as one element string under the attribute name
 * "edsaParameters".
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace SybeTixServer
{
	public class EdsaParameters : Dictionary<string, string>
	{
		public EdsaParameters () : base()
		{
		}

		public static EdsaParameters FromArsAttribute(ArsAttribute attribute)
		{
			string[] tempArray = new string[attribute.Count];
			attribute.CopyTo(tempArray, 0);
			return FromStringArray(tempArray);
		}

		public ArsAttribute ToArsAttribute()
		{
			return ArsAttribute.Create("edsaParameters", (IList<string>)ToStringArray());
		}

		public static EdsaParameters FromStringArray(string[] values)
		{
			EdsaParameters parameters = new EdsaParameters();

			KeyValuePair<string, string> parameter;

			foreach (string value in values)
			{
				// Strings that fail both parsers are skipped. A key seen again overwrites the
				// earlier value, so the last occurrence wins.
				if (ParseValue(value, out parameter))
				{
					parameters[parameter.Key] = parameter.Value;
				}
			}

			return parameters;
		}

		public string[] ToStringArray()
		{
			int i = 0;
			string[] values = new string[this.Count];
			foreach (KeyValuePair<string, string> param in this)
			{
				values[i++] = ConstructValue(param);
			}
			return values;
		}

		private static XmlWriterSettings CreateWriterSettings()
		{
			return new XmlWriterSettings() { OmitXmlDeclaration = true };
		}

		private static bool ParseValue(string input, out KeyValuePair<string, string> output)
		{
			output = new KeyValuePair<string, string>(string.Empty, string.Empty);

			XmlReader reader;
			try
			{
				reader = XmlReader.Create(new StringReader(input));

				// Skips any leading declaration, comments or whitespace until the first element;
				// input with no element is rejected.
				while (reader.Read())
				{
					if (reader.NodeType == XmlNodeType.Element)
					{
						break;
					}
				}

				if (reader.NodeType != XmlNodeType.Element)
				{
					return false;
				}

				// NOTE: In some cases, ReadElementString throws an exception, we need to
				// fall back to the split function below if this happens.
				
				string key = reader.LocalName;
				string value = reader.ReadElementString();

				output = new KeyValuePair<string, string>(key, value);
				
				return true;
			}
			catch (System.Xml.XmlException)
			{
				bool result = false;
				// Fallback for text the reader rejects: for "<a>b</a>", splitting on angle
				// brackets gives "a", "b", "/a", so the key is "a" and the value is "b".
				if(ParseValueEx(input, out output))
				{
					result = true;
				}
				return result;
			}
		}

		private static bool ParseValueEx(string input, out KeyValuePair<string, string> output)
		{
			output = new KeyValuePair<string, string>(string.Empty, string.Empty);
				
			try
			{
				char[] delimeter = { '<', '>' };
				string[] values = input.Split(delimeter,StringSplitOptions.RemoveEmptyEntries);

				if((values != null) && (values.Length >= 2))
				{
					output = new KeyValuePair<string, string>(values[0], values[1]);

					return true;
				}
				else
				{
					return false;
				}
			}
			catch (Exception)
			{
				return false;
			}
		}

		private static string ConstructValue(KeyValuePair<string, string> input)
		{
			StringWriter writer = new StringWriter();
			XmlWriter xmlWriter;

			xmlWriter = XmlWriter.Create(writer, _writerSettings);

			xmlWriter.WriteStartDocument();
			// With the declaration omitted, each string holds only the element, e.g. "<a>b</a>".
			// WriteString escapes characters such as & in the value.
			xmlWriter.WriteStartElement(input.Key);
			xmlWriter.WriteString(input.Value);
			xmlWriter.WriteEndElement();
			xmlWriter.WriteEndDocument();

			xmlWriter.Flush();

			return writer.ToString();
		}

		private static readonly XmlWriterSettings _writerSettings = CreateWriterSettings();
	}
}
