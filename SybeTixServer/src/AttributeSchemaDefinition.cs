using System;
using System.Collections.Generic;

namespace SybeTixServer
{
    /// <summary>
	/// Specifies the elements that define an Active Directory attribute in terms of the ARS schema provider interface
	/// </summary>
	public class AttributeSchemaDefinition : SchemaObjectDefinition
    {
		/// <summary>
		/// The five list properties have no setter; callers fill the lists in place.
		/// AttributeSchema casts them to List, so they must stay List instances.
		/// </summary>
		public IList<string> MapsFromNames
		{
			get
			{
				return _mapsFromNames;
			}
		}
		public IList<Guid> MapsFromGuids
		{
			get
			{
				return _mapsFromGuids;
			}
		}
		public IList<string> MapsToNames
		{
			get
			{
				return _mapsToNames;
			}
		}
		public IList<Guid> MapsToGuids
		{
			get
			{
				return _mapsToGuids;
			}
		}
		public IList<Guid> MappedFromGuids
		{
			get
			{
				return _mappedFromGuids;
			}
		}
		/// <summary>
		/// Plain settable values with no checks; AttributeSchema copies them when it is built, so
		/// later changes do not reach an existing schema object.
		/// </summary>
		public bool IsSingleValued
		{
			get
			{
				return _isSingleValued;
			}
			set
			{
				_isSingleValued = value;
			}
		}
		public string SyntaxOid
		{
			get
			{
				return _syntaxOid;
			}
			set
			{
				_syntaxOid = value;
			}
		}
		/// <summary>
		/// OMSyntax together with SyntaxOid and OMObjectClass decide the attribute's value type in
		/// AttributeSchema; a pair not listed there leaves the type at its default.
		/// </summary>
		public int OMSyntax
		{
			get
			{
				return _omSyntax;
			}
			set
			{
				_omSyntax = value;
			}
		}
		public string OMObjectClass
		{
			get
			{
				return _omObjectClass;
			}
			set
			{
				_omObjectClass = value;
			}
		}
		public Guid? AttributeSecurityGuid
		{
			get
			{
				return _attributeSecurityGuid;
			}
			set
			{
				_attributeSecurityGuid = value;
			}
		}
		public bool IsDefunct
		{
			get
			{
				return _isDefunct;
			}
			set
			{
				_isDefunct = value;
			}
		}
		public bool IsInGlobalCatalog
		{
			get
			{
				return _isInGlobalCatalog;
			}
			set
			{
				_isInGlobalCatalog = value;
			}
		}
		public int? RangeLower
		{
			get
			{
				return _rangeLower;
			}
			set
			{
				_rangeLower = value;
			}
		}
		public int? RangeUpper
		{
			get
			{
				return _rangeUpper;
			}
			set
			{
				_rangeUpper = value;
			}
		}
		public int SearchFlags
		{
			get
			{
				return _searchFlags;
			}
			set
			{
				_searchFlags = value;
			}
		}
		public int? LinkID
		{
			get
			{
				return _linkID;
			}
			set
			{
				_linkID = value;
			}
		}
		public bool IsStoredInArsDatabase
		{
			get
			{
				return _isStoredInArsDatabase;
			}
			set
			{
				_isStoredInArsDatabase = value;
			}
		}
		public int ArsAttributeFlags
		{
			get
			{
				return _arsAttributeFlags;
			}
			set
			{
				_arsAttributeFlags = value;
			}
		}

		// For internal use only
		List<string> _mapsFromNames = new List<string>();
		// For internal use only
		List<Guid> _mapsFromGuids = new List<Guid>();
		// For internal use only
		List<string> _mapsToNames = new List<string>();
		// For internal use only
		List<Guid> _mapsToGuids = new List<Guid>();
		// For internal use only
		List<Guid> _mappedFromGuids = new List<Guid>();

		// For internal use only		
		bool _isSingleValued;
		// For internal use only		
		string _syntaxOid;
		// For internal use only		
		int _omSyntax;
		// For internal use only
		string _omObjectClass;
		// For internal use only
		Guid? _attributeSecurityGuid;
		// For internal use only				
		bool _isDefunct;
		// For internal use only		
		bool _isInGlobalCatalog;
		// For internal use only
		int? _rangeLower;
		// For internal use only
		int? _rangeUpper;
		// For internal use only
		int _searchFlags;
		// For internal use only		
		int? _linkID;
		// For internal use only
		bool _isStoredInArsDatabase;
		// For internal use only
		int _arsAttributeFlags;
	}
}
