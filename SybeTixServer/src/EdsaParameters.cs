namespace SybeTixServer
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Xml;

    /// <summary>
    /// Encapsulates the notion of edsaParameters, an ARS directory service attribute
    /// used to specify additional operation parameters that work with directory service attributes.
    /// The edsaParameters content includes XML elements each pairing a directory service attribute
    /// name with a set of name-specific sub-parameters applied to the operation involving that attribute.
    /// </summary>
    public class EdsaParameters : Dictionary<string, string>
    {
        /// <summary>
        /// The declaration is omitted so each stored value is just "&lt;key&gt;value&lt;/key&gt;".
        /// </summary>
        private static XmlWriterSettings CreateWriterSettings()
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.OmitXmlDeclaration = true;
            return settings;
        }

        /// <summary>
        /// Initializes a new instance of the EdsaParameters class.
        /// </summary>
        public EdsaParameters()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <code>EdsaParameters</code> class
        /// to provide edsaParameters configuration based on a given ARS directory service attribute.
        /// </summary>
        /// <param name="attribute">An ARS directory service attribute.</param>
        /// <returns>A new instance of the <code>EdsaParameters</code> class.</returns>
        public static EdsaParameters FromArsAttribute(ArsAttribute attribute)
        {
            // Each attribute value holds one key/value element.
            string[] values = new string[attribute.Count];
            attribute.CopyTo(values, 0);
            return EdsaParameters.FromStringArray(values);
        }

        /// <summary>
        /// Creates a new ARS directory service attribute that represents the current edsaParameters configuration.
        /// </summary>
        /// <returns>A new instance of the <code>ArsAttribute</code> class.</returns>
        public ArsAttribute ToArsAttribute()
        {
            return ArsAttribute.Create("edsaParameters", ToStringArray());
        }

        /// <summary>
        /// Initializes a new instance of the <code>EdsaParameters</code> class
        /// to provide edsaParameters configuration based on a given string array.
        /// </summary>
        /// <param name="values">An array of components of the edsaParameters value.</param>
        /// <returns>A new instance of the <code>EdsaParameters</code> class.</returns>
        public static EdsaParameters FromStringArray(string[] values)
        {
            // Entries that cannot be parsed are dropped silently. A repeated key keeps its last
            // value, and keys are compared case-sensitively.
            EdsaParameters result = new EdsaParameters();
            foreach (string value in values) {
                KeyValuePair<string, string> item;
                if (ParseValue(value, out item)) {
                    result[item.Key] = item.Value;
                }
            }
            return result;
        }

        /// <summary>
        /// Creates a new string array that represents the current edsaParameters configuration.
        /// </summary>
        /// <returns>An array of components of the edsaParameters value.</returns>
        public string[] ToStringArray()
        {
            // The output order follows the dictionary's enumeration order, not the order the
            // values were read in.
            int index = 0;
            string[] result = new string[Count];
            foreach (KeyValuePair<string, string> item in this) {
                result[index++] = ConstructValue(item);
            }
            return result;
        }

        private static bool ParseValue(string input, out KeyValuePair<string, string> output)
        {
            output = new KeyValuePair<string, string>(string.Empty, string.Empty);
            XmlReader reader;
            string key, value;

            try
            {
                // Expect /^\s*<key>value<\/key>\s*$/
                reader = XmlReader.Create(new StringReader(input));
                // Skips anything before the first element, such as whitespace or comments.
                while (reader.Read()) {
                    if (reader.NodeType == XmlNodeType.Element) {
                        break;
                    }
                }

                // Input with no element at all, such as plain text, parses as failure rather than
                // throwing.
                if(reader.NodeType != XmlNodeType.Element){
                    return false;
                }

                // LocalName drops any namespace prefix, so "<p:a>x</p:a>" yields the key "a".
                key = reader.LocalName;
                // Throws XmlException if the element has child elements; that case, like any
                // malformed XML, falls through to the split-based parser.
                value = reader.ReadElementString();

                output = new KeyValuePair<string, string>(key, value);
                return true;
            }
            catch (XmlException)
            {
                bool success = false;
                // Fallback for values that are not well-formed XML. Example: "<a>x&y</a>" fails
                // XML parsing on the bare '&' but splits into "a", "x&y" and "/a", giving ("a",
                // "x&y").
                if (EdsaParameters.ParseValueEx(input, out output))
                {
                    success = true;
                }

                return success;
            }
        }

        private static bool ParseValueEx(string input, out KeyValuePair<string, string> output)
        {
            output = new KeyValuePair<string, string>(string.Empty, string.Empty);

            try
            {
                char[] splittingChars = { '<', '>' };
                // Empty pieces are removed, so leading and trailing angle brackets do not produce
                // empty tokens. Example: "<a></a>" splits into only "a" and "/a", giving ("a",
                // "/a").
                string[] tok = input.Split(splittingChars, StringSplitOptions.RemoveEmptyEntries);
                // Needs at least a key and a value token; any further tokens, such as the closing
                // tag, are ignored.
                if (tok != null && tok.Length >= 2)
                {
                    output = new KeyValuePair<string, string>(tok[0], tok[1]);
                    return true;
                }
            }
            catch (Exception)
            {
            }

            return false;
        }

        private static string ConstructValue(KeyValuePair<string, string> input)
        {
            StringWriter writer = new StringWriter();
            // The shared settings suppress the XML declaration so the output is just the element.
            XmlWriter xmlWriter = XmlWriter.Create(writer, _writerSettings);
            xmlWriter.WriteStartDocument();
            xmlWriter.WriteStartElement(input.Key);
            // WriteString escapes the value. Example: key "a" and value "x&y" produce
            // "<a>x&amp;y</a>". A key that is not a valid XML name throws.
            xmlWriter.WriteString(input.Value);
            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndDocument();
            // Flushing is required before reading the StringWriter; otherwise buffered output
            // would be missing.
            xmlWriter.Flush();

            return writer.ToString();
        }

        private static readonly XmlWriterSettings _writerSettings = CreateWriterSettings();
    }
}
