using System;
using System.Linq;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using System.Globalization;
using System.Text;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace SybeTixServer
{
    /// <summary>
    /// Represents a policy parameter.
    /// </summary>
    public class PolicyParameter
    {
        private string _name;
        private IList<string> _values;
        private bool _builtIn;
        /// <summary>
        /// Create an object that represents a policy parameter that has a single value.
        /// </summary>
        /// <param name="name">the name of the policy parameter.</param>
        /// <param name="value">the value of the policy parameter.</param>
        public PolicyParameter(string name, string value)
        {
            _name = name;
            // The single value is wrapped in a read-only array, so Values can't be resized or
            // changed through this object.
            _values = Array.AsReadOnly(new string[] { value });
            _builtIn = true;
        }

        /// <summary>
        /// Create an object that represents a policy parameter that has multiple values.
        /// </summary>
        /// <param name="name">the name of the policy parameter.</param>
        /// <param name="values">the set of the parameter value.</param>
        public PolicyParameter(string name, IList<string> values)
        {
            _name = name;
            // The values are copied into a new array before wrapping, so later changes to the
            // caller's list do not reach this parameter. A null list throws here.
            string[] tempA = new string[values.Count];
            values.CopyTo(tempA, 0);
            _values = Array.AsReadOnly(tempA);
            _builtIn = true;
        }

        /// <summary>
        /// Create an object that represents a policy parameter that has multiple values and can have a user flag.
        /// </summary>
        /// <param name="name">the name of the policy parameter.</param>
        /// <param name="values">the set of the parameter values.</param>
        /// <param name="bBuiltIn">a flag to show whether the parameter is a built-in or user defined parameter.</param>
        public PolicyParameter(string name, IList<string> values, bool bBuiltIn)
        {
            _name = name;
            string[] tempA = new string[values.Count];
            values.CopyTo(tempA, 0);
            _values = Array.AsReadOnly(tempA);
            _builtIn = bBuiltIn;
        }

        /// <summary>
        /// Get the name of this policy parameter.
        /// </summary>
        public string Name => _name;

        /// <summary>
        /// Get the value of this policy parameter. If the parameter has multiple values, this method gets the value of the first one.
        /// </summary>
        public string Value
        {
            get
            {
                // A parameter with no values reads as an empty string rather than throwing, so the
                // typed getters in PolicyParameterCollection see "" for it.
                if (_values.Count == 0)
                    return string.Empty;
                return _values[0];
            }
        }

        /// <summary>
        /// Get or set a value that indicates whether this policy parameter is a built-in parameter.
        /// </summary>
        public bool BuiltIn
        {
            // BuiltIn is the only mutable part of a parameter; name and values are fixed at
            // construction.
            get => _builtIn;
            set => _builtIn = value;
        }

        /// <summary>
        /// Get a collection of the values for this policy parameter.
        /// </summary>
        public IList<string> Values => _values;
    }

    /// <summary>
    /// Represents a collection of policy parameters.
    /// </summary>
    public class PolicyParameterCollection : KeyedCollection<string, PolicyParameter>
    {
        /// <summary>
        /// Initialize a new instance of the PolicyParameterCollection.
        /// </summary>
        public PolicyParameterCollection() : base()
        {}

        /// <summary>
        /// Get the value indicating the name of the given policy parameter.
        /// </summary>
        /// <param name="item">the policy parameter object.</param>
        /// <returns>the value indicating the name of the given policy parameter.</returns>
        protected override string GetKeyForItem(PolicyParameter item)
        {
            // The parameter name is the key, so adding two parameters with the same name to one
            // collection throws ArgumentException.
            return item.Name;
        }

        /// <summary>
        /// Get an integer value indicating the value of the parameter with the given name.
        /// </summary>
        /// <param name="parameterName">the parameter name.</param>
        /// <returns>an integer value indicating the value of the parameter with the given name.</returns>
        public int GetIntegerValue(string parameterName)
        {
            // Missing or unparsable parameters read as 0 through this overload.
            return GetIntegerValue(parameterName, 0);
        }

        /// <summary>
        /// Get an integer value indicating the value of the parameter with the given name. If the parameter is not found in the collection, return the default value.
        /// </summary>
        /// <param name="parameterName">the parameter name.</param>
        /// <param name="defaultValue">default value</param>
        /// <returns>an integer value indicating the value of the parameter with the given name.</returns>
        public int GetIntegerValue(string parameterName, int defaultValue)
        {
            // KeyedCollection creates its lookup dictionary only once the first item is added, so
            // an empty collection has a null Dictionary and falls back to the default.
            if (Dictionary is null)
                return (defaultValue);

            if (Dictionary.TryGetValue(parameterName, out PolicyParameter param))
            {
                // Return value as integer
                if (param.Value.Length > 2 && string.Equals(param.Value.Substring(0, 2), "0x", StringComparison.OrdinalIgnoreCase)) {
                    // A "0x" prefix switches to invariant hex parsing of the digits after it. For
                    // example "0x1F" gives 31 and "0xFFFFFFFF" gives -1, because HexNumber fills
                    // all 32 bits. The length check needs at least one digit after the prefix, so
                    // a bare "0x" is parsed as decimal, fails, and returns the default.
                    if (int.TryParse(param.Value.Substring(2), NumberStyles.HexNumber, NumberFormatInfo.InvariantInfo, out int result))
                        return (result);
                } else {
                    // Decimal values are parsed with the current culture. Values out of Int32
                    // range fail to parse and return the default.
                    if (int.TryParse(param.Value, out int result)) {
                        return (result);
                    }
                }
            }
            // parameter not found or invalid value, return the default value
            return (defaultValue);
        }

        /// <summary>
        /// Get a boolean indicating the value of the parameter with the given name.
        /// </summary>
        /// <param name="parameterName">the parameter name.</param>
        /// <returns>a boolean indicating the value of the parameter with the given name.</returns>
        public bool GetBooleanValue(string parameterName)
        {
            // An empty collection has no lookup dictionary yet, so every flag reads as false.
            if (Dictionary is null)
                return (false);

            if (!Dictionary.TryGetValue(parameterName, out PolicyParameter param))
                return (false);

            // Return whether value not empty or 'true' or non-zero
            if (param.Value == string.Empty)
                return (true);

            // Only "true", in any case, counts as a word for true. "false" or "yes" go on to the
            // integer parse, fail, and give false.
            if (param.Value.Equals("true", StringComparison.OrdinalIgnoreCase))
                return (true);

            // Any non-zero integer counts as true, for example "2" or "-1"; "0" and non-numeric
            // text count as false.
            if (!int.TryParse(param.Value, out int result))
                return (false);

            return (result != 0);
        }

        /// <summary>
        /// Get a string value indicating the value of the parameter with the given name.
        /// </summary>
        /// <param name="parameterName">the parameter name.</param>
        /// <returns>a string value indicating the value of the parameter with the given name.</returns>
        public string GetStringValue(string parameterName)
        {
            // An empty collection has no lookup dictionary yet, so every lookup gives an empty
            // string.
            if (Dictionary is null)
                return (string.Empty);

            // Only the first value of a multi-valued parameter is returned.
            if (Dictionary.TryGetValue(parameterName, out PolicyParameter param))
            {
                // Return value as string
                return (param.Value);
            }

            // parameter not found, return empty string
            return (string.Empty);
        }
    }

    /// <summary>
    /// Represents the policy object that stores a collection of policy entries.
    /// </summary>
    public class PolicyObject
    {
        #region XML constants
        /// <summary>
        /// These element and attribute names form the XML format read and written below; changing
        /// one breaks round-tripping with existing data.
        /// </summary>
        const string cAPEList = "APEList";
        const string cVersion = "Version";
        const string c10 = "1.0";
        const string cAPE = "APE";
        const string cName = "name";
        const string cType = "type";
        const string cParameter = "parameter";
        const string cID = "id";
        const string cValue = "value";
        const string cBuiltIn = "builtIn";
        #endregion
        private Guid _guid;
        private bool _isDeprovisionPolicyObject;
        private bool _IsDisabled;
        /// <summary>
        /// The entry collection is created once and never replaced, so references returned by
        /// PolicyEntries stay valid across LoadXml, which clears it in place.
        /// </summary>
        private readonly PolicyEntryCollection _entries = new PolicyEntryCollection();

        /// <summary>
        /// Create an object that represents a policy object.
        /// </summary>
        /// <param name="guid">the Globally Unique Identifier (GUID) value for the policy object.</param>
        /// <param name="isDeprovisionPolicyObject">a flag that indicates whether this policy object is a deprovisioned policy object or a policy object.</param>
        /// <param name="isDisabled">a flag that indicates whether this object is enabled or disabled.</param>
        public PolicyObject(Guid guid, bool isDeprovisionPolicyObject, bool isDisabled)
        {
            _guid = guid;
            _isDeprovisionPolicyObject = isDeprovisionPolicyObject;
            _IsDisabled = isDisabled;
        }

        /// <summary>
        /// Get the Guid for the policy object.
        /// </summary>
        public Guid Guid => _guid;

        /// <summary>
        /// Get a value that indicates whether this policy object is a deprovisioned policy object or a policy object.
        /// </summary>
        public bool IsDeprovisionPolicyObject => _isDeprovisionPolicyObject;

        /// <summary>
        /// Get a value that indicates whether this object is enabled or disabled.
        /// </summary>
        public bool IsDisabled => _IsDisabled;

        /// <summary>
        /// Get a value that represents a collection of the policy entries in the policy object.
        /// </summary>
        public PolicyEntryCollection PolicyEntries => _entries;

        /// <summary>
        /// Get the policy object as an XML string.
        /// </summary>
        /// <returns>The XML representation of the policy object.</returns>
        public string GetXml()
        {
            StringBuilder xml = new StringBuilder();
            // The writer must be disposed before the builder is read, so that buffered output is
            // flushed into it.
            using (var writer = XmlWriter.Create(xml))
            {
                GetXml(writer);
            }
            return xml.ToString();
        }

        /// <summary>
        /// Get an XML that represents an encapsulated policy.
        /// </summary>
        /// <param name="writer">the XML writer.</param>
        public void GetXml(XmlWriter writer)
        {
            writer.WriteStartElement(cAPEList);
            writer.WriteAttributeString(cVersion, c10);
            foreach (PolicyEntry entry in _entries)
            {
                writer.WriteStartElement(cAPE);
                writer.WriteAttributeString(cName, entry.Type);
                // The type attribute is written as "0x" followed by upper-case hex. LoadXml only
                // accepts that prefixed form when it falls back to the type because the name is
                // missing.
                writer.WriteAttributeString(cType, $"0x{PolicyNames.GetLegacyIDFromName(entry.Type):X}");
                foreach (PolicyParameter parameter in entry.Parameters)
                {
                    writer.WriteStartElement(cParameter);
                    writer.WriteAttributeString(cName, parameter.Name);
                    // The legacy numeric id is written as decimal, matching the plain int.TryParse
                    // used in LoadXml.
                    writer.WriteAttributeString(cID, PolicyParameterNames.GetLegacyIDFromName(parameter.Name).ToString());
                    // BuiltIn isn't essential. Don't write out.
                    // we will assume a param is builtin if there is no BuiltIn attribute
                    if (!parameter.BuiltIn)
                        writer.WriteAttributeString(cBuiltIn, parameter.BuiltIn.ToString());
                    // Each value gets its own element, so a parameter with no values produces an
                    // empty parameter element. LoadXml then drops that parameter on reload.
                    foreach (string value in parameter.Values)
                    {
                        writer.WriteStartElement(cValue);
                        writer.WriteValue(value);
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                }
                // Full end elements force an explicit closing tag even when an entry or the list
                // has no children.
                writer.WriteFullEndElement();
            }
            writer.WriteFullEndElement();
        }

        /// <summary>
        /// Load an XML string that represents an encapsulated policy.
        /// </summary>
        /// <param name="xml">the XML object.</param>
        public void LoadXml(string xml)
        {
            using (TextReader textReader = new StringReader(xml))
            {
                // DTD processing is prohibited and no resolver is set, so DOCTYPE declarations and
                // external entities in the input are not processed.
                using (XmlReader reader = new XmlTextReader(textReader) { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null })
                {
                    LoadXml(reader);
                }
            }
        }

        /// <summary>
        /// Load an XML reader that points any element in an encapsulated policy.
        /// </summary>
        /// <param name="reader">the XML reader.</param>
        public void LoadXml(XmlReader reader)
        {
            // Existing entries are cleared before parsing. If parsing throws partway through, the
            // collection holds only the entries added so far.
            _entries.Clear();
            // XPathDocument reads the whole input from the reader's current position, so the
            // reader is consumed by this call.
            XPathNavigator root = new XPathDocument(reader).CreateNavigator();
            // The absolute path requires APEList as the document element; an APEList nested
            // elsewhere is not found.
            XPathNavigator apeList = root.SelectSingleNode("/" + cAPEList);
            if (apeList is null)
                throw new InvalidDataException("'APEList' tag is expected");

            // check Version
            if (apeList.GetAttribute(cVersion, string.Empty) != c10)
            {
                // Incorrect version/unavailable, break out with empty collection
                return;
            }

            // Only APE elements that are direct children of APEList are read. Other children are
            // ignored.
            foreach (XPathNavigator apeNav in apeList.Select(cAPE))
            {
                string _entryType = apeNav.GetAttribute(cName, string.Empty);
                if (_entryType == string.Empty)
                {
                    // missing attribute name, let's use type
                    string id = apeNav.GetAttribute(cType, string.Empty);
                    // The type attribute needs at least one character after the "0x" prefix.
                    if (id == string.Empty || id.Length < 3 || !string.Equals(id.Substring(0, 2), "0x", StringComparison.OrdinalIgnoreCase))
                        throw new InvalidDataException("Hexadecimal entryTypeID value is expected");
                    int typeID;
                    // The parse result is ignored. If the digits are not valid hex, typeID stays 0
                    // and is passed to the lookup below.
                    _ = int.TryParse(id.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out typeID);
                    // An unknown legacy type id gives an empty name, which is rejected on the next
                    // line.
                    _entryType = PolicyNames.GetNameFromLegacyID(typeID);
                    if (_entryType == string.Empty)
                        throw new InvalidDataException("Non-empty entryTypeName is expected");
                }
                // Every loaded entry is tied to this policy object's Guid.
                PolicyEntry entry = new PolicyEntry(_entryType, Guid);
                foreach (XPathNavigator node in apeNav.Select(cParameter))
                {
                    string _paramType = node.GetAttribute(cName, string.Empty);
                    if (_paramType == string.Empty)
                    {
                        // missing name
                        if (!int.TryParse(node.GetAttribute(cID, string.Empty), out int idxParam))
                            throw new InvalidDataException("parameterTypeID is expected");
                        // The parameter id is decimal, matching what GetXml writes.
                        _paramType = PolicyParameterNames.GetNameFromLegacyID(idxParam);
                        if (_paramType == string.Empty)
                            throw new InvalidDataException("Valid parameterTypeName is expected");
                    }
                    // A missing builtIn attribute means built-in, the same default GetXml relies
                    // on when it leaves the attribute out for built-in parameters.
                    bool _builtIn = true;
                    // default builtIn is true
                    string strBuiltIn = node.GetAttribute(cBuiltIn, string.Empty);
                    if (strBuiltIn != string.Empty)
                    {
                        // bool.TryParse accepts "True" or "False" in any case, which covers what
                        // GetXml writes through bool.ToString.
                        if (!bool.TryParse(strBuiltIn, out _builtIn))
                            throw new InvalidDataException("Correct boolean parameterBuiltIn value is expected");
                    }
                    List<string> values = new List<string>();
                    foreach (XPathNavigator valueNav in node.Select(cValue))
                    {
                        // Value is the text content of the value element, so an empty value
                        // element gives an empty string rather than being skipped.
                        values.Add(valueNav.Value);
                    }
                    // only add if values is not empty
                    if (values.Count > 0)
                    {
                        // Parameters with no value elements are dropped. If two parameters in one
                        // entry share a name, the keyed collection throws here.
                        entry.Parameters.Add(new PolicyParameter(_paramType, values, _builtIn));
                    }
                }
                // Entries are added in document order.
                PolicyEntries.Add(entry);
            }
        }
    }
}
