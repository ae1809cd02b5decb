/*
 * Holds a directory schema's class and attribute definitions, indexed both by name and by schema
 * ID GUID. It is filled only through the internal AddClass and AddAttribute calls. BuildLinks then
 * freezes the collections and derives cross references: class links, back links between paired
 * linked attributes, each class's default object category, and the sorted proxy class names.
 * Lookups return null when nothing matches.
 */
using System;
using System.Collections.Generic;

namespace SybeTixServer
{
    public sealed class Schema
    {
        /// <summary>
        /// Bit in an attribute's SearchFlags that puts its name on the ANR list.
        /// </summary>
        private const int anrSearchFlag = 0x00000004;

        private string[] _inheritedProxyObjects;
        private Dictionary<Guid, ClassSchema> _classesByGuid = new Dictionary<Guid, ClassSchema>();
        private Dictionary<Guid, AttributeSchema> _attrsByGuid = new Dictionary<Guid, AttributeSchema>();
        private ClassSchemaCollection _classes = new ClassSchemaCollection();
        private AttributeSchemaCollection _attributes = new AttributeSchemaCollection();
        private List<string> _anrAttributeNames = new List<string>();

        internal Schema() { }

        #region " Public methods "

        public ClassSchema GetClass(Guid guid)
        {
            ClassSchema result = null;
            // TryGetValue leaves result null when the GUID is absent, so callers get null rather
            // than an exception.
            _classesByGuid.TryGetValue(guid, out result);
            return result;
        }

        public ClassSchema GetClass(string name)
        {
            ClassSchema result = null;
            _classes.TryGetValue(name, out result);
            return result;
        }

        public AttributeSchema GetAttribute(Guid guid)
        {
            AttributeSchema result = null;
            _attrsByGuid.TryGetValue(guid, out result);
            return result;
        }

        public AttributeSchema GetAttribute(string name)
        {
            AttributeSchema result = null;
            _attributes.TryGetValue(name, out result);
            return result;
        }

        public AttributeSchemaCollection AllAttributes { get { return _attributes; } }
        public ClassSchemaCollection AllClasses { get { return _classes; } }
        public IList<string> AnrAttributeNames { get { return _anrAttributeNames; } }

        public string[] InheritedProxyObjects
        {
            get { return _inheritedProxyObjects; }
            set { _inheritedProxyObjects = value; }
        }

        public bool IsInheritedProxyObject(string className)
        {
            // Binary search needs the array sorted with the default string comparer, as
            // AddInheritedProxyObjects leaves it; while the array is still null the call throws
            // ArgumentNullException.
            return Array.BinarySearch<string>(_inheritedProxyObjects, className) >= 0;
        }
        #endregion

        #region " Internal methods "

        internal void AddClass(ClassSchema classSchema)
        {
            // The duplicate check runs before either Add, so a repeated GUID throws without
            // leaving the class in one index but not the other.
            if (_classesByGuid.ContainsKey(classSchema.SchemaIDGuid))
            {
                ThrowDuplicateSchemaIDGuid(classSchema);
            }

            _classes.Add(classSchema);
            _classesByGuid.Add(classSchema.SchemaIDGuid, classSchema);
        }

        internal void AddAttribute(AttributeSchema attributeSchema)
        {
            if (_attrsByGuid.ContainsKey(attributeSchema.SchemaIDGuid))
            {
                ThrowDuplicateSchemaIDGuid(attributeSchema);
            }

            _attributes.Add(attributeSchema);
            _attrsByGuid.Add(attributeSchema.SchemaIDGuid, attributeSchema);
            // For example, SearchFlags 5 gives 5 & 4 = 4, so the name is added; SearchFlags 1
            // gives 0 and it is not.
            if ((attributeSchema.SearchFlags & anrSearchFlag) != 0)
            {
                _anrAttributeNames.Add(attributeSchema.Name);
            }
        }

        /// <summary>
        /// The order is fixed: collections are frozen, every class builds direct links before any
        /// builds indirect links, classes are frozen, and only then are the crosslinks and proxy
        /// list derived.
        /// </summary>
        internal void BuildLinks()
        {
            _classes.MakeReadOnly();
            _attributes.MakeReadOnly();

            foreach (ClassSchema classSchema in _classes)
            {
                classSchema.BuildDirectLinks(this);
            }

            foreach (ClassSchema classSchema in _classes)
            {
                classSchema.BuildIndirectLinks(this);
            }

            // Make read-only since most of the methods are public
            foreach (ClassSchema classSchema in _classes)
            {
                classSchema.MakeReadOnly();
            }

            AddLinkedAttributeCrosslinks();
            AddDefaultObjectCategoryCrosslinks();
            AddInheritedProxyObjects();
        }
        #endregion

        #region " Private methods "

        private void AddInheritedProxyObjects()
        {
            // ---------------------------------------------------------------------
            // NOTE: This method relies on the presence of the userProxy and foreignSecurityPrincipal
            // classes in the schema. If schema no longer contains these classes, this method needs
            // to be slightly modified.

            List<string> proxyObjects = new List<string>();

            proxyObjects.Add("foreignSecurityPrincipal");
            proxyObjects.Add("userProxy");

            // This is null if the schema has no userProxy class; each class for which
            // IsInheritedFrom reports true is appended after the two fixed names.
            ClassSchema userProxyClass = GetClass("userProxy");
            foreach (ClassSchema classSchema in _classes)
            {
                if (classSchema.IsInheritedFrom(userProxyClass))
                {
                    proxyObjects.Add(classSchema.Name);
                }
            }

            InheritedProxyObjects = proxyObjects.ToArray();
            // Sorts in place the array just stored, which is what lets IsInheritedProxyObject use
            // binary search.
            Array.Sort(InheritedProxyObjects);
            // ---------------------------------------------------------------------
        }

        private void AddLinkedAttributeCrosslinks()
        {
            // linkIDs acts as a set, so only the first attribute seen with a given link ID is
            // kept; even IDs are indexed by value and odd ones listed for matching.
            Dictionary<int, int> linkIDs = new Dictionary<int, int>();
            Dictionary<int, AttributeSchema> evenAttributes = new Dictionary<int, AttributeSchema>();
            List<AttributeSchema> oddAttributes = new List<AttributeSchema>();

            foreach (AttributeSchema attr in _attributes)
            {
                if (attr.LinkID != null)
                {
                    int linkID = ((int)attr.LinkID);
                    if (!linkIDs.ContainsKey(linkID))
                    {
                        linkIDs.Add(linkID, linkID);
                        if ((linkID % 2) == 0)
                        {
                            evenAttributes.Add(linkID, attr);
                        }
                        else
                        {
                            oddAttributes.Add(attr);
                        }
                    }
                }
            }

            foreach (AttributeSchema oddAttribute in oddAttributes)
            {
                // Each odd ID pairs with the even ID one below it: link ID 3 looks up 2, and that
                // even attribute receives the odd one as its back link. An odd ID without a
                // partner stays unlinked.
                int linkID = ((int)oddAttribute.LinkID) - 1;
                AttributeSchema backlink;
                if (evenAttributes.TryGetValue(linkID, out backlink))
                {
                    backlink.SetBackLink(oddAttribute);
                }
            }
        }

        private void AddDefaultObjectCategoryCrosslinks()
        {
            // Copies classes and their common names into parallel arrays so the sort below
            // reorders both together.
            ClassSchema[] sortedClasses = new ClassSchema[_classes.Count];
            string[] classNames = new string[sortedClasses.Length];
            for (int origPos = 0; origPos < classNames.Length; ++origPos)
            {
                sortedClasses[origPos] = _classes[origPos];
                classNames[origPos] = sortedClasses[origPos].CommonName;
            }

            // Sort by common name in using case-insensitive comparer - no need to be culture specific
            Array.Sort<string, ClassSchema>(classNames, sortedClasses, StringComparer.OrdinalIgnoreCase);

            int index;
            foreach (ClassSchema classSchema in sortedClasses)
            {
                // The search must use the sort's OrdinalIgnoreCase comparer, so "person" finds a
                // class named "Person"; a negative index means no match, and the class then
                // becomes its own default object category.
                index = Array.BinarySearch<string>(classNames, classSchema.DefaultObjectCategoryCN, StringComparer.OrdinalIgnoreCase);
                classSchema.DefaultObjectCategory = index < 0 ? classSchema : sortedClasses[index];
            }
        }

        private void ThrowDuplicateSchemaIDGuid(SchemaObject obj)
        {
            // Always throws, so the Add calls after a duplicate check are never reached.
            throw new System.ArgumentException();
        }
        #endregion
    }
}
