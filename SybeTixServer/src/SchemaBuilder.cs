/*
 * Collects class and attribute definitions into a new Schema and hands it out once, after building
 * its links.
 */
using System;

namespace SybeTixServer
{
    public class SchemaBuilder
    {
        private Schema schema = new Schema();

        public SchemaBuilder() { }

        #region " Public methods "

        public void AddClass(ClassSchemaDefinition definition)
        {
            CheckNonNullSchema();
            schema.AddClass(new ClassSchema(definition));
        }

        public void AddAttribute(AttributeSchemaDefinition definition)
        {
            CheckNonNullSchema();
            schema.AddAttribute(new AttributeSchema(definition));
        }

        /// <summary>
        /// Hands over the schema and clears the field, so the builder yields exactly one Schema;
        /// any later AddClass, AddAttribute or CreateSchema call fails in CheckNonNullSchema with
        /// InvalidOperationException.
        /// </summary>
        public Schema CreateSchema()
        {
            CheckNonNullSchema();
            schema.BuildLinks();
            Schema tmp = schema;
            schema = null;
            return tmp;
        }
        #endregion

        #region " Private methods "

        private void CheckNonNullSchema()
        {
            if (schema == null)
            {
                throw new System.InvalidOperationException();
            }
        }
        #endregion
    }
}
