using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;

namespace SybeTixServer
{
	/// <summary>
	/// <para>Represents an attribute defined in Active Directory schema. Instances of this class correspond to attribute
	/// objects defined in the AD schema.</para>
	/// </summary>
	public class AttributeSchema : SchemaObject
	{
		/// <summary>
		/// Initializes a new instance of the AttributeSchema class
		/// </summary>
		internal AttributeSchema(AttributeSchemaDefinition definition)
			: base(definition)
		{
			// Each list is cast to List and copied into an array, so the schema object keeps its
			// own snapshot; later edits to the definition's lists do not show through.
			_mapsFromNames = MakeReadOnlyStringCollection(definition.MapsFromNames);
			_mapsFromGuids = MakeReadOnlyGuidCollection(definition.MapsFromGuids);
			_mapsToNames = MakeReadOnlyStringCollection(definition.MapsToNames);
			_mapsToGuids = MakeReadOnlyGuidCollection(definition.MapsToGuids);
			_mappedFromGuids = MakeReadOnlyGuidCollection(definition.MappedFromGuids);

			// Scalar values are copied once here; the schema object never reads the definition
			// again after construction.
			_isSingleValued = definition.IsSingleValued;
			_syntaxOid = definition.SyntaxOid;
			_omSyntax = definition.OMSyntax;
			_omObjectClass = definition.OMObjectClass;
			_attributeSecurityGuid = definition.AttributeSecurityGuid;
			_isDefunct = definition.IsDefunct;
			_isInGlobalCatalog = definition.IsInGlobalCatalog;
			_rangeLower = definition.RangeLower;
			_rangeUpper = definition.RangeUpper;
			_searchFlags = definition.SearchFlags;
			_linkID = definition.LinkID;
			_isStoredInArsDatabase = definition.IsStoredInArsDatabase;
			_arsAttributeFlags = definition.ArsAttributeFlags;

			// Must run after _omSyntax, _syntaxOid and _omObjectClass are set, since the type
			// mapping reads all three.
			InitAttributeType();
		}

		// Supports constructor code only
		private static ReadOnlyCollection<string> MakeReadOnlyStringCollection(IList<string> source)
		{
			// Work around the ReadOnlyCollection() constructor NULL reference exception
			return Array.AsReadOnly(((List<string>)source).ToArray());
		}

		// Supports constructor code only
		private static ReadOnlyCollection<Guid> MakeReadOnlyGuidCollection(IList<Guid> source)
		{
			// Work around the ReadOnlyCollection() constructor NULL reference exception
			return Array.AsReadOnly(((List<Guid>)source).ToArray());
		}

		/// <summary>
		/// For internal use only
		/// </summary>
		public ReadOnlyCollection<string> MapsFromNames
		{
			get
			{
				return _mapsFromNames;
			}
		}
		/// <summary>
		/// For internal use only
		/// </summary>
		public ReadOnlyCollection<Guid> MapsFromGuids
		{
			get
			{
				return _mapsFromGuids;
			}
		}
		/// <summary>
		/// For internal use only
		/// </summary>
		public ReadOnlyCollection<string> MapsToNames
		{
			get
			{
				return _mapsToNames;
			}
		}
		/// <summary>
		/// For internal use only
		/// </summary>
		public ReadOnlyCollection<Guid> MapsToGuids
		{
			get
			{
				return _mapsToGuids;
			}
		}
		/// <summary>
		/// For internal use only
		/// </summary>
		public ReadOnlyCollection<Guid> MappedFromGuids
		{
			get
			{
				return _mappedFromGuids;
			}
		}
		/// <summary>
		/// For internal use only
		/// </summary>
		public bool IsSingleValued
		{
			get
			{
				return _isSingleValued;
			}
		}
		/// <summary>
		/// For internal use only
		/// </summary>
		public string SyntaxOid
		{
			get
			{
				return _syntaxOid;
			}
		}
		/// <summary>
		/// For internal use only
		/// </summary>
		public int OMSyntax
		{
			get
			{
				return _omSyntax;
			}
		}
		/// <summary>
		/// For internal use only
		/// </summary>
		public Guid? AttributeSecurityGuid
		{
			get
			{
				return _attributeSecurityGuid;
			}
		}
		/// <summary>
		/// For internal use only
		/// </summary>
		public bool IsDefunct
		{
			get
			{
				return _isDefunct;
			}
		}
		/// <summary>
		/// For internal use only
		/// </summary>
		public bool IsInGlobalCatalog
		{
			get
			{
				return _isInGlobalCatalog;
			}
		}
		/// <summary>
		/// For internal use only
		/// </summary>
		public int? RangeLower
		{
			get
			{
				return _rangeLower;
			}
		}
		/// <summary>
		/// For internal use only
		/// </summary>
		public int? RangeUpper
		{
			get
			{
				return _rangeUpper;
			}
		}
		/// <summary>
		/// For internal use only
		/// </summary>
		public int SearchFlags
		{
			get
			{
				return _searchFlags;
			}
		}
		/// <summary>
		/// For internal use only
		/// </summary>
		public int? LinkID
		{
			get
			{
				return _linkID;
			}
		}
		/// <summary>
		/// For internal use only
		/// </summary>
		public bool IsStoredInArsDatabase
		{
			get
			{
				return _isStoredInArsDatabase;
			}
		}
		/// <summary>
		/// For internal use only
		/// </summary>
		public int ArsAttributeFlags
		{
			get
			{
				return _arsAttributeFlags;
			}
		}
		/// <summary>
		/// For internal use only
		/// </summary>
		public AttributeSchema ForwardLink
		{
			get
			{
				return _forwardLink;
			}
		}
		/// <summary>
		/// For internal use only
		/// </summary>
		public AttributeSchema BackLink
		{
			get
			{
				return _backLink;
			}
		}
		/// <summary>
		/// For internal use only
		/// </summary>
		public ArsAttributeType AttributeType
		{
			get
			{
				return _attributeType;
			}
		}
		/// <summary>
		/// For internal use only
		/// </summary>
		public AttributeADsType AttributeADsType
		{
			get
			{
				return _attributeADsType;
			}
		}
		/// <summary>
		/// For internal use only
		/// </summary>
		internal void SetBackLink(AttributeSchema backLink)
		{
			// Links both ends in one call: this attribute becomes the back link's forward link.
			// Calling it twice with different back links leaves the first back link still pointing
			// here.
			_backLink = backLink;
			backLink._forwardLink = this;
		}

		/// <summary>
		/// Maps the pair of OM syntax and attribute syntax OID to a value type. A pair that matches
		/// no case leaves both type fields at their enum defaults, so an unrecognised syntax is not
		/// reported here.
		/// </summary>
		private void InitAttributeType()
		{
			switch (_omSyntax)
			{
				case 1:
					// case AdsTypeBoolean:
					if (_syntaxOid == "2.5.5.8")
					{
						_attributeType = ArsAttributeType.Boolean;
						_attributeADsType = AttributeADsType.Boolean;
					}
					break;

				// Both 10 and 2 map to Integer, but only together with syntax 2.5.5.9.
				case 10:
				case 2:
					// case AdsTypeEnumeration:
					if (_syntaxOid == "2.5.5.9")
					{
						_attributeType = ArsAttributeType.Integer;
						_attributeADsType = AttributeADsType.Integer;
					}
					break;

				case 4:
					// case AdsTypeOctetString:

					if (_syntaxOid == "2.5.5.10" || _syntaxOid == "2.5.5.17")
					{
						_attributeType = ArsAttributeType.OctetString;
						_attributeADsType = AttributeADsType.OctetString;
					}
					break;

				case 6:
					// case AdsTypeCaseIgnoreString:
					if (_syntaxOid == "2.5.5.2")
					{
						_attributeType = ArsAttributeType.String;
						_attributeADsType = AttributeADsType.CaseIgnoreString;
					}
					break;


				// Both 23 and 24 map to DateTime when the syntax is 2.5.5.11.
				case 23:
				case 24:
					// case AdsTypeUTCTime:
					if (_syntaxOid == "2.5.5.11")
					{
						_attributeType = ArsAttributeType.DateTime;
						_attributeADsType = AttributeADsType.UtcTime;
					}
					break;


				case 65:
					// case AdsTypeLargeInteger:
					if (_syntaxOid == "2.5.5.16")
					{
						_attributeType = ArsAttributeType.LargeInteger;
						_attributeADsType = AttributeADsType.LargeInteger;
					}
					break;

				case 27:
					// case AdsTypeCaseExactString:
					if (_syntaxOid == "2.5.5.3")
					{
						_attributeType = ArsAttributeType.String;
						_attributeADsType = AttributeADsType.CaseExactString;
					}
					break;



				case 20:
					// case AdsTypePrintableString:
					if (_syntaxOid == "2.5.5.4")
					{
						_attributeType = ArsAttributeType.String;
						_attributeADsType = AttributeADsType.CaseIgnoreString;
					}
					break;


				case 64:
					if (_syntaxOid == "2.5.5.12")
					{
						_attributeType = ArsAttributeType.String;
						_attributeADsType = AttributeADsType.CaseIgnoreString;
					}
					break;

				// The value type stays OctetString while the ADs type is NTSecurityDescriptor, so
				// callers handle the value as raw bytes.
				case 66:
					// Should be AdsTypeNTSecurityDescriptor, but AD actually uses OctetString
					if (_syntaxOid == "2.5.5.15")
					{
						_attributeType = ArsAttributeType.OctetString;
						_attributeADsType = AttributeADsType.NTSecurityDescriptor;
					}
					break;

				case 18:
					// case AdsTypeNumericString:
					if (_syntaxOid == "2.5.5.6")
					{
						_attributeType = ArsAttributeType.String;
						_attributeADsType = AttributeADsType.NumericString;
					}
					break;

				case 19:
				case 22:
					if (_syntaxOid == "2.5.5.5")
					{
						_attributeType = ArsAttributeType.String;
						_attributeADsType = AttributeADsType.PrintableString;
					}
					break;

				// OM syntax 127 covers several object syntaxes, so the OID alone picks the type
				// here.
				case 127:
					switch (_syntaxOid)
					{
						case "2.5.5.1":
							_attributeType = ArsAttributeType.String;
							_attributeADsType = AttributeADsType.DNString;
							break;
						case "2.5.5.7":
							_attributeType = ArsAttributeType.String;
							if (String.Equals(_omObjectClass, "0x2A864886F7140101010B", StringComparison.OrdinalIgnoreCase))
								_attributeADsType = AttributeADsType.DNWithBinary;
							else
								_attributeADsType = AttributeADsType.CaseIgnoreString;
							break;
						case "2.5.5.14":
							_attributeType = ArsAttributeType.String;
							_attributeADsType = AttributeADsType.DNWithString;
							break;
						case "2.5.5.13":
							_attributeType = ArsAttributeType.String;
							_attributeADsType = AttributeADsType.CaseIgnoreString;
							break;
						case "2.5.5.10":
							_attributeType = ArsAttributeType.OctetString;
							_attributeADsType = AttributeADsType.OctetString;
							break;
					}
					break;
			}
		}

		// For internal use only
		ReadOnlyCollection<string> _mapsFromNames;
		// For internal use only
		ReadOnlyCollection<Guid> _mapsFromGuids;
		// For internal use only
		ReadOnlyCollection<string> _mapsToNames;
		// For internal use only
		ReadOnlyCollection<Guid> _mapsToGuids;
		// For internal use only
		ReadOnlyCollection<Guid> _mappedFromGuids;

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
		// For internal use only		
		AttributeSchema _forwardLink;
		// For internal use only		
		AttributeSchema _backLink;
		// For internal use only		
		ArsAttributeType _attributeType;
		// For internal use only		
		AttributeADsType _attributeADsType;
	}
}
