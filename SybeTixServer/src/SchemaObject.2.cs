/*
 * Read-only view of a schema element. The internal constructor copies seven values from a
 * SchemaObjectDefinition into private fields, and the class only exposes them through getters. The
 * class is abstract and its constructor is internal, so only types in the same assembly can create
 * instances.
 */
using System;
using System.Xml.Serialization;

namespace SybeTixServer
{
	public abstract class SchemaObject
	{
		/// <summary>
		/// A null definition makes the first property read throw NullReferenceException.
		/// </summary>
		internal SchemaObject(SchemaObjectDefinition definition)
		{
			_schemaIDGuid = definition.SchemaIDGuid;
			_name = definition.Name;
			_commonName = definition.CommonName;
			_oid = definition.Oid;
			_dataSource = definition.DataSource;
			_isSystemOnly = definition.IsSystemOnly;
			_systemFlags = definition.SystemFlags;
		}

		public Guid SchemaIDGuid
		{
			get { return _schemaIDGuid; }
		}

		public string Name
		{
			get { return _name; }
		}

		public string CommonName
		{
			get { return _commonName; }
		}

		public string Oid
		{
			get { return _oid; }
		}

		public SchemaDataSource DataSource
		{
			get { return _dataSource; }
		}

		public bool IsSystemOnly
		{
			get { return _isSystemOnly; }
		}

		public int SystemFlags
		{
			get { return _systemFlags; }
		}

		/// <summary>
		/// Wraps the name in double quotes: a name of user prints as "user", and a null name prints
		/// as a pair of empty quotes.
		/// </summary>
		public override string ToString()
		{
			return String.Format("\"{0}\"", _name);
		}

		private Guid _schemaIDGuid;
		private string _name;
		private string _commonName;
		private string _oid;
		private SchemaDataSource _dataSource;
		private bool _isSystemOnly;
		private int _systemFlags;
	}
}
