/*
 * Mutable holder for one class's schema settings, passed to SchemaBuilder.AddClass, which wraps it
 * in a ClassSchema. The four name lists are created once and handed out live through their
 * properties, so callers fill them with Add rather than by assigning new lists. The scalar
 * settings are plain get/set pairs that start as null, or 0 for the category.
 */
using System.Collections.Generic;

namespace SybeTixServer
{
    public class ClassSchemaDefinition : SchemaObjectDefinition
    {
        /// <summary>
        /// Readonly fields keep each list instance fixed for the object's lifetime; only the list
        /// contents change.
        /// </summary>
        private readonly List<string> _auxiliaryClasses = new List<string>();
        private readonly List<string> _possibleSuperiors = new List<string>();
        private readonly List<string> _mandatoryProperties = new List<string>();
        private readonly List<string> _optionalProperties = new List<string>();
        private string _defaultSecurityDescriptor;
        private string _subClassOf;
        private string _rdnAttID;
        private int _objectClassCategory = 0;
        private string _defaultObjectCategory;

        public ClassSchemaDefinition() { }

        public IList<string> AuxiliaryClasses { get { return _auxiliaryClasses; } }
        public IList<string> PossibleSuperiors { get { return _possibleSuperiors; } }
        public IList<string> MandatoryProperties { get { return _mandatoryProperties; } }
        public IList<string> OptionalProperties { get { return _optionalProperties; } }

        public string DefaultSecurityDescriptor { get { return _defaultSecurityDescriptor; } set { _defaultSecurityDescriptor = value; } }
        public string SubClassOf { get { return _subClassOf; } set { _subClassOf = value; } }
        public string RdnAttID { get { return _rdnAttID; } set { _rdnAttID = value; } }
        public int ObjectClassCategory { get { return _objectClassCategory; } set { _objectClassCategory = value; } }
        public string DefaultObjectCategory { get { return _defaultObjectCategory; } set { _defaultObjectCategory = value; } }
    }
}
