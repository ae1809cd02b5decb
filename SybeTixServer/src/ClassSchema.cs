using System;
using System.Diagnostics;
using System.Collections.ObjectModel;
using System.Collections.Generic;

namespace SybeTixServer
{
	/// <summary>
	/// <para>Represents a class defined in Active Directory schema. Instances of this class correspond to class
	/// objects defined in the AD schema. The class system provides an infrastructure for controlling what kinds
	/// of directory objects can be created, their mandatory and optional properties, and how properties are defined.</para>
	/// </summary>
	public class ClassSchema : SchemaObject
	{
		/// <summary>
		/// Initializes a new instance of the ClassSchema class
		/// </summary>
		internal ClassSchema(ClassSchemaDefinition definition)
			: base(definition)
		{
			// Only names are stored here; the linked collections stay empty until BuildDirectLinks
			// and BuildIndirectLinks resolve them against the whole schema.
			_auxiliaryClassNames = MakeReadOnlyStringCollection(definition.AuxiliaryClasses);
			_possibleSuperiorNames = MakeReadOnlyStringCollection(definition.PossibleSuperiors);
			_mandatoryPropertyNames = MakeReadOnlyStringCollection(definition.MandatoryProperties);
			_optionalPropertyNames = MakeReadOnlyStringCollection(definition.OptionalProperties);
			_subClassOfString = definition.SubClassOf;
			_defaultSecurityDescriptor = definition.DefaultSecurityDescriptor;
			_rdnAttID = definition.RdnAttID;
			_objectClassCategory = definition.ObjectClassCategory;

			// With no default object category the class uses its own common name; otherwise only
			// the child name of the given DN is kept.
			if (string.IsNullOrEmpty(definition.DefaultObjectCategory))
				_defaultObjectCategoryCN = CommonName;
			else
				_defaultObjectCategoryCN = DNUtils.GetChildName(definition.DefaultObjectCategory);
		}

		// Supports constructor code only
		private static ReadOnlyCollection<string> MakeReadOnlyStringCollection(IList<string> source)
		{
			// Work around the ReadOnlyCollection() constructor NULL reference exception
			return Array.AsReadOnly(((List<string>)source).ToArray());
		}

		/// <summary>
		/// For internal use only
		/// </summary>
		public ClassSchemaCollection AuxiliaryClasses
		{
			get
			{
				return _auxiliaryClasses;
			}
		}
		public ClassSchemaCollection PossibleSuperiors
		{
			get
			{
				return _possibleSuperiors;
			}
		}
		public ClassSchemaCollection PossibleInferiors
		{
			get
			{
				return _possibleInferiors;
			}
		}
		/// <summary>
		/// Obtains the collection of attributes which must have values assigned at the creation of every object
		/// of the current class.
		/// </summary>
		public AttributeSchemaCollection MandatoryProperties
		{
			get
			{
				return _mandatoryProperties;
			}
		}
		/// <summary>
		/// Obtains the collection of attributes that may optionally be assigned values at the creation of every object
		/// of the current class. For example, Description is an optional property for the User class.
		/// </summary>
		public AttributeSchemaCollection OptionalProperties
		{
			get
			{
				return _optionalProperties;
			}
		}
		/// <summary>
		/// For internal use only
		/// </summary>
		public string DefaultSecurityDescriptor
		{
			get
			{
				return _defaultSecurityDescriptor;
			}
		}
		/// <summary>
		/// Gets the parent class of the current class. The subclassOf element in the schema tree equals the DN
		/// of the current class's parent in the schema tree. For example, the parent class of the User class is Person.
		/// </summary>
		public ClassSchema SubClassOf
		{
			get
			{
				return _subClassOf;
			}
		}
		/// <summary>
		/// Gets the class from which this class inherits default values for attributes.
		/// </summary>
		/// <remarks>
		/// <para>For example, the defaultObjectCategory for a new User object is User. You can create a new User given
		/// only the name of the object (and the container in which you wish to create it), and Active Directory inherits
		/// default property values from the User class for the remaining properties.</para>
		/// <para>Most structural and abstract classes use themselves as the defaultObjectCategory. However, for
		/// auxiliary classes, defaultObjectCategory provides the most reasonable candidate that you could use to extend
		/// your auxiliary class. For example, the RAS-Information class does not define its default security descriptor
		/// because its defaultObjectCategory is User.</para>
		/// </remarks>
		public ClassSchema DefaultObjectCategory
		{
			get
			{
				return _defaultObjectCategory;
			}
			internal set
			{
				// Supports instantiation of the default object category
				_defaultObjectCategory = value;
			}
		}
		/// <summary>
		/// Obtains common name of the default object category.
		/// </summary>
		/// <seealso cref="DefaultObjectCategory"/>
		public string DefaultObjectCategoryCN
		{
			get
			{
				return _defaultObjectCategoryCN;
			}
		}
		/// <summary>
		/// For internal use only
		/// </summary>
		public string RdnAttID
		{
			get
			{
				return _rdnAttID;
			}
		}
		/// <summary>
		/// Obtains the category of the class as Structural (the class is instantiated), Abstract (the class is meant to be derived),
		/// 88 Class (legacy X.500 class with no classification), or Auxiliary (the class defines optional sets of attributes that could
		/// be added to existing classes that are instantiated).
		/// </summary>
		public int ObjectClassCategory
		{
			get
			{
				return _objectClassCategory;
			}
		}

		/// <summary>
		/// For internal use only
		/// </summary>
		ReadOnlyCollection<string> _auxiliaryClassNames;
		/// <summary>
		/// For internal use only
		/// </summary>
		ReadOnlyCollection<string> _possibleSuperiorNames;
		/// <summary>
		/// For internal use only
		/// </summary>
		ReadOnlyCollection<string> _mandatoryPropertyNames;
		/// <summary>
		/// For internal use only
		/// </summary>
		ReadOnlyCollection<string> _optionalPropertyNames;
		/// <summary>
		/// For internal use only
		/// </summary>
		public ReadOnlyCollection<string> PossibleSuperiorNames
		{
			get
			{
				return _possibleSuperiorNames;
			}
		}
		/// <summary>
		/// For internal use only
		/// </summary>
		public ReadOnlyCollection<string> MandatoryPropertyNames
		{
			get
			{
				return _mandatoryPropertyNames;
			}
		}
		/// <summary>
		/// For internal use only
		/// </summary>
		public ReadOnlyCollection<string> OptionalPropertyNames
		{
			get
			{
				return _optionalPropertyNames;
			}
		}

		/// <summary>
		/// Collects the names of mandatory then optional attributes of this class, its parents and
		/// auxiliaries, each name once, in first-found order. Appends to the given list without
		/// clearing it.
		/// </summary>
		public void GetAllAttributeNames(IList<string> attributeNames, bool excludeComplexAttributes)
		{
			Dictionary<string, object> usedAttributeNames = new Dictionary<string, object>();
			SubGetAllAttributeNames(attributeNames, usedAttributeNames, excludeComplexAttributes);
		}
		private void SubGetAllAttributeNames(IList<string> attributeNames, Dictionary<string, object> usedAttributeNames,
			bool excludeComplexAttributes)
		{
			foreach (AttributeSchema schemaAttribute in MandatoryProperties)
				CheckAndAddAttributeName(attributeNames, usedAttributeNames, schemaAttribute, excludeComplexAttributes);

			foreach (AttributeSchema schemaAttribute in OptionalProperties)
				CheckAndAddAttributeName(attributeNames, usedAttributeNames, schemaAttribute, excludeComplexAttributes);

			// A class whose parent is itself ends the walk; without this check the recursion would
			// never stop at the root.
			if (SubClassOf.Name != Name)
				SubClassOf.SubGetAllAttributeNames(attributeNames, usedAttributeNames, excludeComplexAttributes);

			foreach (ClassSchema schemaClass in AuxiliaryClasses)
				schemaClass.SubGetAllAttributeNames(attributeNames, usedAttributeNames, excludeComplexAttributes);
		}
		private static void CheckAndAddAttributeName(IList<string> attributeNames, Dictionary<string, object> usedNames,
			AttributeSchema schemaAttribute, bool excludeComplexAttributes)
		{
			if (excludeComplexAttributes)
			{
				// Flag value 256 in ArsAttributeFlags marks the attributes skipped when complex
				// ones are excluded.
				if ((schemaAttribute.ArsAttributeFlags & 256) != 0)
					return;
			}

			object dummy;
			// The dictionary uses the default case-sensitive comparer, so names differing only in
			// case are both added.
			if (usedNames.TryGetValue(schemaAttribute.Name, out dummy))
				return;
			attributeNames.Add(schemaAttribute.Name);
			usedNames.Add(schemaAttribute.Name, null);
		}

		ClassSchemaCollection _auxiliaryClasses = new ClassSchemaCollection();
		ClassSchemaCollection _possibleSuperiors = new ClassSchemaCollection();
		ClassSchemaCollection _possibleInferiors = new ClassSchemaCollection();
		AttributeSchemaCollection _mandatoryProperties = new AttributeSchemaCollection();
		AttributeSchemaCollection _optionalProperties = new AttributeSchemaCollection();

		// For internal use only		
		string _defaultSecurityDescriptor;
		// For internal use only		
		ClassSchema _subClassOf;
		// For internal use only		
		ClassSchema _defaultObjectCategory;
		// For internal use only
		string _subClassOfString;
		// For internal use only
		string _defaultObjectCategoryCN;
		// For internal use only		
		string _rdnAttID;
		// For internal use only		
		int _objectClassCategory;

		// For internal use only
		internal void BuildDirectLinks(Schema schema)
		{
			// Requires every class to be in the schema already. An unknown parent is traced and
			// replaced by "top".
			_subClassOf = schema.GetClass(_subClassOfString);
			if (_subClassOf == null)
			{
				Trace.TraceWarning(string.Format(ErrorStrings.SchemaClassDoesNotExist, _subClassOfString));
				_subClassOf = schema.GetClass("top");
			}

			// Falls back to the class itself when the category name is not found.
			_defaultObjectCategory = schema.GetClass(_defaultObjectCategoryCN);
			if (_defaultObjectCategory == null)
				_defaultObjectCategory = this;

			foreach (string className in _auxiliaryClassNames)
			{
				ClassSchema classSchema = schema.GetClass(className);

				if (classSchema != null)
					_auxiliaryClasses.Add(classSchema);
			}

			foreach (string className in _possibleSuperiorNames)
			{
				ClassSchema classSchema = schema.GetClass(className);
				// Unknown names are skipped silently; duplicates are skipped by name.
				if (classSchema != null && !_possibleSuperiors.Contains(classSchema.Name))
					_possibleSuperiors.Add(classSchema);
			}
		}

		// For internal use only
		internal void BuildIndirectLinks(Schema schema)
		{
			// Must run after BuildDirectLinks on all classes, since it walks resolved parents and
			// auxiliaries.
			ClassSchemaCollection classes = GetAllEffectiveClasses();
			foreach (ClassSchema schemaClass in classes)
			{
				_buildPossibleInferiors(schema);
				foreach (string attributeName in schemaClass.MandatoryPropertyNames)
				{
					if (!_mandatoryProperties.Contains(attributeName))
					{
						AttributeSchema attribute = schema.GetAttribute(attributeName);
						if (attribute != null)
							_mandatoryProperties.Add(attribute);
					}
				}

				foreach (string attributeName in schemaClass.OptionalPropertyNames)
				{
					if (!_optionalProperties.Contains(attributeName))
					{
						AttributeSchema attribute = schema.GetAttribute(attributeName);
						if (attribute != null)
							_optionalProperties.Add(attribute);
					}
				}
			}
		}

		// For internal use only
		internal void MakeReadOnly()
		{
			// Possible inferiors are not frozen here and stay writable.
			_auxiliaryClasses.MakeReadOnly();
			_possibleSuperiors.MakeReadOnly();
			_mandatoryProperties.MakeReadOnly();
			_optionalProperties.MakeReadOnly();
		}

		/// <summary>
		/// Determines whether the current class inherits the specified class.
		/// </summary>
		/// <param name="classSchema">
		/// Class to be checked for inheritance.
		/// </param>
		public bool IsInheritedFrom(ClassSchema classSchema)
		{
			// The superclass list is consulted only once it has been computed;
			// before that only direct auxiliary names are checked, and names are compared
			// case-sensitively.
			if (_calcSupClasses != null)
			{
				foreach (ClassSchema supClass in _calcSupClasses)
				{
					if (supClass.Name == classSchema.Name)
						return true;
				}
			}

			if (_auxiliaryClassNames != null)
			{
				foreach (string auxClass in _auxiliaryClassNames)
					if (auxClass == classSchema.Name)
						return true;
			}

			return false;
		}

		private ClassSchemaCollection GetAllEffectiveClasses()
		{
			ClassSchemaCollection collection = new ClassSchemaCollection();
			GetAllEffectiveClasses(collection, this);
			return collection;
		}
		/// <summary>
		/// Adds the class, then each unseen auxiliary, then the parent; the seen check ends the
		/// walk when it returns to a class that is already present.
		/// </summary>
		private static void GetAllEffectiveClasses(ClassSchemaCollection collection, ClassSchema current)
		{
			collection.Add(current);

			foreach (ClassSchema auxiliary in current.AuxiliaryClasses)
			{
				if (!collection.Contains(auxiliary.Name))
					GetAllEffectiveClasses(collection, auxiliary);
			}

			if (!collection.Contains(current.SubClassOf))
				GetAllEffectiveClasses(collection, current.SubClassOf);
		}

		ClassSchemaCollection GetSupClasses(Schema schema)
		{
			if (_calcSupClasses != null)
				return _calcSupClasses;

			_calcSupClasses = new ClassSchemaCollection();
			// top and edsTop have no parents, so the chain stops there; the result is cached on
			// first call.
			if (Name != "top" && Name != "edsTop")
			{
				_calcSupClasses.Add(SubClassOf);
				foreach (ClassSchema classSchema in SubClassOf.GetSupClasses(schema))
				{
					if (!_calcSupClasses.Contains(classSchema))
						_calcSupClasses.Add(classSchema);
				}
			}
			return _calcSupClasses;
		}

		ClassSchemaCollection GetAuxClasses(Schema schema)
		{
			if (_calcAux != null)
				return _calcAux;

			_calcAux = new ClassSchemaCollection();
			foreach (ClassSchema classSchema in AuxiliaryClasses)
			{
				// Classes whose category is 2 or 3, or that are system-only, are left out,
				// together with everything reached through them.
				if (!classSchema.IsSystemOnly && classSchema.ObjectClassCategory != 2 && classSchema.ObjectClassCategory != 3)
				{
					if (!_calcAux.Contains(classSchema))
						_calcAux.Add(classSchema);
				}
			}

			foreach (ClassSchema classSchema in AuxiliaryClasses)
			{
				if (!classSchema.IsSystemOnly && classSchema.ObjectClassCategory != 2 && classSchema.ObjectClassCategory != 3)
				{
					foreach (ClassSchema classSchema2 in classSchema.GetAuxClasses(schema))
					{
						if (!_calcAux.Contains(classSchema2))
							_calcAux.Add(classSchema2);
					}
				}
			}

			foreach (ClassSchema classSchema in GetSupClasses(schema))
			{
				if (!classSchema.IsSystemOnly && classSchema.ObjectClassCategory != 2 && classSchema.ObjectClassCategory != 3)
				{
					foreach (ClassSchema classSchema2 in classSchema.GetAuxClasses(schema))
					{
						if (!_calcAux.Contains(classSchema2))
							_calcAux.Add(classSchema2);
					}
				}
			}

			return _calcAux;
		}

		ClassSchemaCollection _calcPossSup;
		ClassSchemaCollection _calcSupClasses;
		ClassSchemaCollection _calcAux;
		ClassSchemaCollection _calcPossInferiors;

		/// <summary>
		/// Cached after first call; it combines direct possible superiors with those of all parents
		/// and included auxiliaries.
		/// </summary>
		ClassSchemaCollection GetPossSuperiors(Schema schema)
		{
			if (_calcPossSup != null)
				return _calcPossSup;

			_calcPossSup = new ClassSchemaCollection();
			foreach (ClassSchema classSchema in PossibleSuperiors)
			{
				if (!_calcPossSup.Contains(classSchema))
					_calcPossSup.Add(classSchema);
			}

			foreach (ClassSchema classSchema in GetSupClasses(schema))
			{
				foreach (ClassSchema ps in classSchema.GetPossSuperiors(schema))
				{
					if (!_calcPossSup.Contains(ps))
						_calcPossSup.Add(ps);
				}
			}

			foreach (ClassSchema classSchema in GetAuxClasses(schema))
			{
				foreach (ClassSchema ps in classSchema.GetPossSuperiors(schema))
				{
					if (!_calcPossSup.Contains(ps))
						_calcPossSup.Add(ps);
				}
			}
			return _calcPossSup;
		}

		ClassSchemaCollection GetPossInferiors(Schema schema)
		{
			if (_calcPossInferiors != null)
				return _calcPossInferiors;

			_calcPossInferiors = new ClassSchemaCollection();
			// Scans every class in the schema, so the first call costs a full pass; the result is
			// cached and reused after that.
			foreach (ClassSchema classSchema in schema.AllClasses)
			{
				if (!classSchema.IsSystemOnly && classSchema.ObjectClassCategory != 2 && classSchema.ObjectClassCategory != 3 &&
					classSchema.GetPossSuperiors(schema).Contains(this.Name))
				{
					if (!_calcPossInferiors.Contains(classSchema))
						_calcPossInferiors.Add(classSchema);
				}
			}
			return _calcPossInferiors;
		}
		void _buildPossibleInferiors(Schema schema)
		{
			foreach (ClassSchema inferior in GetPossInferiors(schema))
			{
				if (!PossibleInferiors.Contains(inferior))
					PossibleInferiors.Add(inferior);
			}

			foreach (ClassSchema supClass in GetSupClasses(schema))
			{
				foreach (ClassSchema inferior in supClass.GetPossInferiors(schema))
				{
					if (!PossibleInferiors.Contains(inferior))
						PossibleInferiors.Add(inferior);
				}
			}
		}
	}
}
