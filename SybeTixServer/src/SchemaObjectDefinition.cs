/*
 * Mutable set of the values common to every schema object definition, which
 * AttributeSchemaDefinition extends with attribute-specific ones. Each setter stores its value as
 * given, with no checks.
 */
using System;

namespace SybeTixServer
{
	/// <summary>
	/// Specifies the elements that define an Active Directory schema object in terms of the ARS schema provider interface
	/// </summary>
	public abstract class SchemaObjectDefinition
	{
		public Guid SchemaIDGuid
		{
			get
			{
				return _schemaIDGuid;
			}
			set
			{
				_schemaIDGuid = value;
			}
		}
		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				_name = value;
			}
		}
		public string CommonName
		{
			get
			{
				return _commonName;
			}
			set
			{
				_commonName = value;
			}
		}
		public string Oid
		{
			get
			{
				return _oid;
			}
			set
			{
				_oid = value;
			}
		}
		public SchemaDataSource DataSource
		{
			get
			{
				return _dataSource;
			}
			set
			{
				_dataSource = value;
			}
		}
		public bool IsSystemOnly
		{
			get
			{
				return _isSystemOnly;
			}
			set
			{
				_isSystemOnly = value;
			}
		}
		public int SystemFlags
		{
			get
			{
				return _systemFlags;
			}
			set
			{
				_systemFlags = value;
			}
		}
		/// <summary>
		/// Unset fields keep their defaults: Guid.Empty, null strings, false and 0, so a null Name
		/// or CommonName passes through unchanged.
		/// </summary>
		Guid _schemaIDGuid;
		string _name;
		string _commonName;
		string _oid;
		SchemaDataSource _dataSource;
		bool _isSystemOnly;
		int _systemFlags;
	}
}
