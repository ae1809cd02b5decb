using System;

namespace SybeTixServer
{
    /// <summary>
    /// Represents a schema object.
    /// </summary>
    /// <remarks>
    /// Every property corresponds to the attribute of the same name of the schema object.
    /// The value of the each property is the value of the corresponding attribute of the underlying object.
    /// </remarks>
    public abstract class SchemaObject
    {
        /// <summary>
        /// Every field is copied once from the definition in the constructor. No property has a
        /// setter, so a schema object cannot change after construction.
        /// </summary>
        private Guid _schemaIDGuid;
        private string _name;
        private string _commonName;
        private string _oid;
        private SchemaDataSource _dataSource;
        private bool _isSystemOnly;
        private int _systemFlags;

        /// <summary>
        /// Because the only constructor is internal, no type outside this assembly can derive from
        /// SchemaObject.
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

        /// <summary>
        /// Specifies the globally unique identifier of the object.
        /// </summary>
        public Guid SchemaIDGuid
        {
            get { return _schemaIDGuid; }
        }

        /// <summary>
        /// Specifies the name of the object.
        /// </summary>
        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// Specifies the common name of the object.
        /// </summary>
        public string CommonName
        {
            get { return _commonName; }
        }

        /// <summary>
        /// Specifies the object's unique identifier as specified in the X.500 standard.
        /// </summary>
        public string Oid
        {
            get { return _oid; }
        }

        /// <summary>
        /// Specifies the directory server that supplies the schema object.
        /// </summary>
        public SchemaDataSource DataSource
        {
            get { return _dataSource; }
        }

        /// <summary>
        /// Specifies whether only the directory system agent (DSA) can create, modify, or delete the object instances.
        /// </summary>
        public bool IsSystemOnly
        {
            get { return _isSystemOnly; }
        }

        /// <summary>
        /// Specifies the collection of the flags that indicate special boolean object attributes.
        /// </summary>
        public int SystemFlags
        {
            get { return _systemFlags; }
        }

        /// <summary>
        /// Returns a <see cref="String"/> that represents the current <see cref="SchemaObject"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="String"/> that represents the current <see cref="SchemaObject"/>.
        /// </returns>
        public override string ToString()
        {
            // Wraps the name in double quotes, so a Name of user becomes "user" with the quotes. A
            // null name gives just the two quote marks, because string.Format writes null as
            // nothing.
            return string.Format("\"{0}\"", _name);
        }
    }
}
