namespace SybeTixServer
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;

    /// <summary>
    /// Represents a collection of attribute names.
    /// </summary>
    [DebuggerDisplay("Count = {Count}")]
    [DebuggerTypeProxy(typeof(DebugView))]
    public abstract class ArsAttributeNameCollection : ICollection<string>
    {
        /// <summary>
        /// Adds a specified attribute name to the collection.
        /// </summary>
        public abstract void Add(string name);

        /// <summary>
        /// Removes all attribute names from the collection.
        /// </summary>
        public abstract void Clear();

        /// <summary>
        /// Determines if the collection contains a specified attribute name.
        /// </summary>
        public abstract bool Contains(string name);

        /// <summary>
        /// Copies the attribute names in the collection to another collection.
        /// </summary>
        public abstract void CopyTo(ArsAttributeNameCollection collection);

        /// <summary>
        /// Copies the attribute names in the collection to an one-dimensional array, starting at the specified array index.
        /// </summary>
        public abstract void CopyTo(string[] destination, int arrayIndex);

        /// <summary>
        /// Gets the number of attribute names in the collection.
        /// </summary>
        public abstract int Count { get; }

        /// <summary>
        /// Returns an enumerator that iterates through the attribute names in the collection.
        /// </summary>
        public abstract IEnumerator<string> GetEnumerator();

        /// <summary>
        /// Non-generic enumeration forwards to the abstract generic enumerator, so subclasses
        /// implement only one.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Gets a value indicating whether the collection is read-only.
        /// </summary>
        public abstract bool IsReadOnly { get; }

        /// <summary>
        /// Removes the first occurrence of a specified attribute name from the collection.
        /// </summary>
        public abstract bool Remove(string name);

        /// <summary>
        /// Provides a proxy class to expose debugging information regarding the collection objects at design time.
        /// </summary>
        private class DebugView
        {
            /// <summary>
            /// Initializes a new instance of the DebugView class.
            /// </summary>
            public DebugView(ArsAttributeNameCollection collection)
            {
                // Only the reference is kept; Items reads the live collection each time the
                // debugger expands it.
                _collection = collection;
            }

            /// <summary>
            /// Gets the items in the collection.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
            private string[] Items
            {
                // RootHidden makes the debugger list the array elements directly instead of a
                // nested Items node.
                get {
                    // Sized from Count immediately before CopyTo; a subclass whose CopyTo writes
                    // more names than Count reports would overflow this array.
                    string[] array = new string[_collection.Count];
                    _collection.CopyTo(array, 0);
                    return array;
                }
            }

            private ArsAttributeNameCollection _collection;
        }
    }

    /// <summary>
    /// Represents a collection of simple attribute names.
    /// </summary>
    public class SimpleArsAttributeNameCollection : ArsAttributeNameCollection
    {
        /// <summary></summary>
        public override void Add(string name)
        {
            // The indexer is used instead of Dictionary.Add so a duplicate name is a silent no-op
            // rather than an ArgumentException. The stored value is always null; only the keys
            // matter. Re-adding "CN" after "cn" keeps the first casing, because the dictionary
            // does not replace an existing key.
            attributeNames[name] = null;
        }

        /// <summary></summary>
        public override void Clear()
        {
            attributeNames.Clear();
        }

        /// <summary></summary>
        public override bool Contains(string name)
        {
            // Case-insensitive through AttributeNameEqualityComparer.IgnoreCase, so Contains("CN")
            // is true after Add("cn").
            return attributeNames.ContainsKey(name);
        }

        /// <summary></summary>
        public override void CopyTo(ArsAttributeNameCollection collection)
        {
            // Names go through the destination's own Add, so that collection's duplicate and
            // comparer rules apply.
            foreach (string name in attributeNames.Keys) {
                collection.Add(name);
            }
        }

        /// <summary></summary>
        public override void CopyTo(string[] destination, int arrayIndex)
        {
            // Throws if the array lacks room for Count names after arrayIndex.
            attributeNames.Keys.CopyTo(destination, arrayIndex);
        }

        /// <summary></summary>
        public override int Count
        {
            get {
                return attributeNames.Count;
            }
        }

        /// <summary></summary>
        public override IEnumerator<string> GetEnumerator()
        {
            // The cast to IEnumerable<string> exposes the key collection's enumerator as the
            // IEnumerator<string> the signature requires.
            IEnumerable<string> enumerable = attributeNames.Keys;
            return enumerable.GetEnumerator();
        }

        /// <summary></summary>
        public override bool IsReadOnly
        {
            get {
                return false;
            }
        }

        /// <summary></summary>
        public override bool Remove(string name)
        {
            return attributeNames.Remove(name);
        }

        /// <summary>
        /// Keys hold the names and values are unused. The case-insensitive comparer defines what
        /// counts as a duplicate.
        /// </summary>
        private Dictionary<string, string> attributeNames = new Dictionary<string, string>(AttributeNameEqualityComparer.IgnoreCase);
    }

    /// <summary>
    /// Keeps every value in insertion order; Value exposes only the last one.
    /// </summary>
    internal class SimpleArsControl : ArsControl
    {
        internal SimpleArsControl(string name)
        {
            this.name = name;
        }

        public override string Name
        {
            get {
                return name;
            }
        }

        public override string Value
        {
            get {
                // A control with no values reads as an empty string, never null.
                if (values.Count == 0) {
                    return string.Empty;
                }
                // With several values, the most recently added one wins.
                return values[values.Count - 1];
            }
            set {
                // Assigning Value replaces all existing values with exactly one.
                values.Clear();
                values.Add(value);
            }
        }

        public override IList<string> Values
        {
            get {
                // Returns the live list, so callers can add or remove values directly.
                return values;
            }
        }

        public override ArsControl Clone()
        {
            // The cast assumes ArsControl.Create yields a SimpleArsControl; any other type throws
            // InvalidCastException. The values list is copied element by element, so the clone and
            // the source never share a list.
            SimpleArsControl result = (SimpleArsControl)ArsControl.Create(string.Copy(name));
            foreach (string value in values) {
                result.values.Add(value);
            }
            return result;
        }

        private readonly string name;
        private readonly List<string> values = new List<string>();
    }

    /// <summary>
    /// Represents a collection of control methods or modifiers.
    /// </summary>
    [DebuggerDisplay("Count = {Count}")]
    [DebuggerTypeProxy(typeof(DebugView))]
    public abstract class ArsControlCollection : ICollection<ArsControl>
    {
        /// <summary>
        /// Adds the specified control method or modifier to the collection.
        /// </summary>
        public abstract void Add(ArsControl control);

        /// <summary>
        /// Adds a control to the collection by creating it automatically, with a given name and values.
        /// </summary>
        public void Add(string name, string value)
        {
            // The created control goes through the abstract Add, so the subclass's rule for a
            // duplicate name applies.
            Add(ArsControl.Create(name, value));
        }

        /// <summary>
        /// Removes the first occurrence of the control method or modifier that has the specified name from the collection.
        /// </summary>
        public abstract bool Remove(string name);

        /// <summary>
        /// Gets the specified control method or modifier by its name in an array form.
        /// </summary>
        public abstract ArsControl this[string name] { get; }

        /// <summary>
        /// Gets the number of control methods or modifiers in the collection.
        /// </summary>
        public abstract int Count { get; }

        /// <summary>
        /// Copies the control methods or modifiers in the collection to a specified collection.
        /// </summary>
        public abstract void CopyTo(ArsControlCollection destination);

        /// <summary>
        /// Returns a value that indicates whether the collection contains a control method or modifier with the specified name.
        /// </summary>
        public abstract bool Contains(string name);

        /// <summary>
        /// Gets the value of the control method or modifier with the specified name, if contained in the collection.
        /// </summary>
        public string GetString(string name)
        {
            // Returns null when no control has the name, but an empty string when the control
            // exists with no values.
            ArsControl control = this[name];
            return ((control != null) ? control.Value : null);
        }

        /// <summary>
        /// Returns a value that indicates whether the collection contains the specified control method or modifier.
        /// </summary>
        bool ICollection<ArsControl>.Contains(ArsControl item)
        {
            // Matching is by reference: another control with the same name and values is not
            // "contained" unless it is the very instance stored under that name.
            if (item == null) {
                return false;
            }
            ArsControl control = this[item.Name];
            if (control == null) {
                return false;
            }
            return (control == item);
        }

        /// <summary>
        /// Removes all control methods and modifiers from the collection.
        /// </summary>
        public abstract void Clear();

        /// <summary>
        /// Copies the control methods and modifiers in the collection to an one-dimensional array, starting at the specified array index.
        /// </summary>
        public abstract void CopyTo(ArsControl[] array, int arrayIndex);

        /// <summary>
        /// Gets a value indicating whether the collection is read-only.
        /// </summary>
        public abstract bool IsReadOnly { get; }

        /// <summary>
        /// Removes the specific control method or modifier from the collection.
        /// </summary>
        bool ICollection<ArsControl>.Remove(ArsControl item)
        {
            // The reference check comes first so removing by interface never drops a different
            // instance that only shares the name.
            if (!((ICollection<ArsControl>)this).Contains(item)) {
                return false;
            }
            return Remove(item.Name);
        }

        /// <summary>
        /// Returns an enumerator that iterates through the control methods and modifiers in the collection.
        /// </summary>
        public abstract IEnumerator<ArsControl> GetEnumerator();

        /// <summary>
        /// Non-generic enumeration forwards to the abstract generic enumerator.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Provides a proxy class to expose debugging information regarding the collection objects at design time.
        /// </summary>
        private class DebugView
        {
            /// <summary>
            /// Initializes a new instance of the DebugView class.
            /// </summary>
            public DebugView(ArsControlCollection collection)
            {
                _collection = collection;
            }

            /// <summary>
            /// Gets the items in the collection.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
            private ArsControl[] Items
            {
                get {
                    // Sized from Count just before CopyTo; the debugger sees a snapshot taken when
                    // the node is expanded.
                    ArsControl[] array = new ArsControl[_collection.Count];
                    _collection.CopyTo(array, 0);
                    return array;
                }
            }

            private ArsControlCollection _collection;
        }
    }

    internal class SimpleArsControlCollection : ArsControlCollection
    {
        /// <summary>
        /// Keyed by control name with the default, case-sensitive string comparer, so at most one
        /// control per exact name.
        /// </summary>
        private Dictionary<string, ArsControl> controls = new Dictionary<string, ArsControl>();

        /// <summary></summary>
        public override IEnumerator<ArsControl> GetEnumerator()
        {
            return controls.Values.GetEnumerator();
        }

        /// <summary></summary>
        public override void Add(ArsControl control)
        {
            // A null control would have no name to key on.
            if (control == null) {
                throw new ArgumentNullException("control");
            }
            // The indexer replaces any existing control with the same name instead of throwing.
            controls[control.Name] = control;
        }

        /// <summary></summary>
        public override bool Remove(string name)
        {
            return controls.Remove(name);
        }

        /// <summary></summary>
        public override ArsControl this[string name]
        {
            get {
                ArsControl control = null;
                // A missing name leaves control null, so lookups never throw for absent names.
                controls.TryGetValue(name, out control);
                return control;
            }
        }

        /// <summary></summary>
        public override int Count
        {
            get {
                return controls.Count;
            }
        }

        /// <summary></summary>
        public override void CopyTo(ArsControlCollection destination)
        {
            // Clones are added so the destination never shares control instances (or their value
            // lists) with this collection.
            foreach (ArsControl control in controls.Values) {
                destination.Add(control.Clone());
            }
        }

        /// <summary></summary>
        public override bool Contains(string name)
        {
            return controls.ContainsKey(name);
        }

        /// <summary></summary>
        public override void Clear()
        {
            controls.Clear();
        }

        /// <summary></summary>
        public override void CopyTo(ArsControl[] array, int index)
        {
            // Copies references, unlike CopyTo(ArsControlCollection), which clones.
            controls.Values.CopyTo(array, index);
        }

        /// <summary></summary>
        public override bool IsReadOnly
        {
            get {
                return false;
            }
        }
    }

    /// <summary>
    /// Creates simple LDAP control object instances.
    /// </summary>
    public class SimpleArsControlCreator : IArsControlCreate
    {
        /// <summary>
        /// Private constructor; the single shared instance is reached through Instance.
        /// </summary>
        private SimpleArsControlCreator()
        {
        }

        /// <summary>
        /// Returns a default object instance that creates simple LDAP control objects.
        /// </summary>
        public static IArsControlCreate Instance
        {
            get {
                return instance;
            }
        }

        /// <summary>
        /// Creates an ARS control object instance.
        /// </summary>
        public ArsControl Create(string name)
        {
            // Every call returns a new control with an empty value list.
            return new SimpleArsControl(name);
        }

        /// <summary>
        /// Built once during type initialization, so Instance never returns null.
        /// </summary>
        private static readonly IArsControlCreate instance = new SimpleArsControlCreator();
    }

    /// <summary>
    /// Represents the identifier of an object in the directory.
    /// </summary>
    public sealed class DirectoryObjectID
    {
        /// <summary>
        /// Creates a new empty instance of the DirectoryObjectID class.
        /// </summary>
        public DirectoryObjectID()
        {
        }

        /// <summary>
        /// Creates a new instance of the DirectoryObjectID class with the specified GUID.
        /// </summary>
        public DirectoryObjectID(Guid guid)
        {
            // The naming context stays null with this constructor.
            _guid = guid;
        }

        /// <summary>
        /// Creates a new instance of the DirectoryObjectID class with the specified GUID and naming context.
        /// </summary>
        public DirectoryObjectID(Guid guid, string namingContext)
        {
            _guid = guid;
            _namingContext = namingContext;
        }

        /// <summary>
        /// Gets or sets the object GUID.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("guid")]
        public Guid Guid
        {
            get {
                return _guid;
            }
            set {
                _guid = value;
            }
        }

        /// <summary>
        /// Gets or sets the naming context of the object.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("nc")]
        public string NamingContext
        {
            get {
                return _namingContext;
            }
            set {
                _namingContext = value;
            }
        }

        /// <summary>
        /// Determines whether the object ID is blank or not.
        /// </summary>
        /// <returns>true if the object ID is not blank, false otherwise</returns>
        public bool IsValid()
        {
            // Only the GUID is checked; a naming context alone does not make the ID valid, and a
            // null naming context does not make it invalid.
            return (_guid != Guid.Empty);
        }

        /// <summary>
        /// Guid.Empty until set, which is what IsValid treats as blank.
        /// </summary>
        private Guid _guid;
        private string _namingContext;
    }

    /// <summary>
    /// Specifies a list of directory object IDs.
    /// </summary>
    public class DirectoryObjectIDCollection : System.Collections.ObjectModel.Collection<DirectoryObjectID>
    {
        /// <summary>
        /// Creates a new instance of the DirectoryObjectIDCollection class.
        /// </summary>
        public DirectoryObjectIDCollection()
        {
        }

        /// <summary>
        /// Adds the specified object GUID to the list of directory object IDs.
        /// </summary>
        public void Add(Guid guid)
        {
            // The new ID gets a null naming context.
            Add(new DirectoryObjectID(guid));
        }

        /// <summary>
        /// Adds the specified object GUID and naming context to the list of directory object IDs.
        /// </summary>
        public void Add(Guid guid, string namingContext)
        {
            Add(new DirectoryObjectID(guid, namingContext));
        }
    }

    /// <summary>
    /// Strongly typed accessors over the embedded error-message resources.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class ErrorStrings
    {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ErrorStrings()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get {
                // Lazily created on first access. Two threads racing here may each build a
                // ResourceManager, and the last assignment wins.
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SybeTixServer.ErrorStrings", typeof(ErrorStrings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get {
                // Null means lookups use the current UI culture.
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string ExpectingBooleanValue
        {
            get {
                // Returns null if the resource key is missing from the embedded resources.
                return ResourceManager.GetString("ExpectingBooleanValue", resourceCulture);
            }
        }

        internal static string ExpectingDateTimeValue
        {
            get {
                return ResourceManager.GetString("ExpectingDateTimeValue", resourceCulture);
            }
        }

        internal static string ExpectingIntegerValue
        {
            get {
                return ResourceManager.GetString("ExpectingIntegerValue", resourceCulture);
            }
        }

        internal static string ExpectingLargeIntegerValue
        {
            get {
                return ResourceManager.GetString("ExpectingLargeIntegerValue", resourceCulture);
            }
        }

        internal static string ExpectingOctetStingValue
        {
            get {
                return ResourceManager.GetString("ExpectingOctetStingValue", resourceCulture);
            }
        }

        internal static string ExpectingStringValue
        {
            get {
                return ResourceManager.GetString("ExpectingStringValue", resourceCulture);
            }
        }

        internal static string GetSidValueBadType
        {
            get {
                return ResourceManager.GetString("GetSidValueBadType", resourceCulture);
            }
        }

        internal static string InvalidAttributeType
        {
            get {
                return ResourceManager.GetString("InvalidAttributeType", resourceCulture);
            }
        }

        internal static string InvalidLDAPSyntaxDN
        {
            get {
                return ResourceManager.GetString("InvalidLDAPSyntaxDN", resourceCulture);
            }
        }

        internal static string InvalidNamespace
        {
            get {
                return ResourceManager.GetString("InvalidNamespace", resourceCulture);
            }
        }

        internal static string ParamEmptyString
        {
            get {
                return ResourceManager.GetString("ParamEmptyString", resourceCulture);
            }
        }

        internal static string SchemaClassDoesNotExist
        {
            get {
                return ResourceManager.GetString("SchemaClassDoesNotExist", resourceCulture);
            }
        }

        internal static string StateIsInvalid_CData
        {
            get {
                return ResourceManager.GetString("StateIsInvalid_CData", resourceCulture);
            }
        }

        internal static string StateIsInvalid_Comments
        {
            get {
                return ResourceManager.GetString("StateIsInvalid_Comments", resourceCulture);
            }
        }

        internal static string StateIsInvalid_ElementContent
        {
            get {
                return ResourceManager.GetString("StateIsInvalid_ElementContent", resourceCulture);
            }
        }

        internal static string StateIsInvalid_EntityReference
        {
            get {
                return ResourceManager.GetString("StateIsInvalid_EntityReference", resourceCulture);
            }
        }

        internal static string StateIsInvalid_NotAttribute
        {
            get {
                return ResourceManager.GetString("StateIsInvalid_NotAttribute", resourceCulture);
            }
        }

        internal static string StateIsInvalid_NotStartProlog
        {
            get {
                return ResourceManager.GetString("StateIsInvalid_NotStartProlog", resourceCulture);
            }
        }

        internal static string StateIsInvalid_ProcessingInstructions
        {
            get {
                return ResourceManager.GetString("StateIsInvalid_ProcessingInstructions", resourceCulture);
            }
        }

        internal static string StateIsInvalid_StartState
        {
            get {
                return ResourceManager.GetString("StateIsInvalid_StartState", resourceCulture);
            }
        }

        internal static string StateIsInvalid_StartTag
        {
            get {
                return ResourceManager.GetString("StateIsInvalid_StartTag", resourceCulture);
            }
        }

        internal static string StateIsInvalid_TextContent
        {
            get {
                return ResourceManager.GetString("StateIsInvalid_TextContent", resourceCulture);
            }
        }

        internal static string StateIsInvalid_WhitespaceNodes
        {
            get {
                return ResourceManager.GetString("StateIsInvalid_WhitespaceNodes", resourceCulture);
            }
        }

        internal static string StateIsInvalid_WriteEndElement
        {
            get {
                return ResourceManager.GetString("StateIsInvalid_WriteEndElement", resourceCulture);
            }
        }

        /// <summary>
        /// Used by Request.Create when no provider is registered for a request type.
        /// </summary>
        internal static string UnknownRequestType
        {
            get {
                return ResourceManager.GetString("UnknownRequestType", resourceCulture);
            }
        }

        internal static string WriterIsClosed
        {
            get {
                return ResourceManager.GetString("WriterIsClosed", resourceCulture);
            }
        }
    }
}
