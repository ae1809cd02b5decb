/*
 * Read-only record of one attribute change: the attribute name, the operation applied, the
 * attribute type, the values involved, and whether those values are encrypted. Every field is set
 * in the constructor and exposed only through getters. The values sequence is kept as passed in,
 * so its contents depend on the builder that created the record.
 */
using System.Collections.Generic;
using SybeTixServer;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory
{
    public class AttributeChangeInfo : IAttributeChangeInfo
    {
        private readonly string name;
        private readonly ArsAttributeOperation operation;
        private readonly ArsAttributeType type;
        private readonly IEnumerable<string> values;
        private readonly bool encrypted;

        public AttributeChangeInfo(string name, ArsAttributeOperation operation, ArsAttributeType type,
            IEnumerable<string> values, bool encrypted)
        {
            this.name = name;
            this.operation = operation;
            this.type = type;
            this.values = values;
            this.encrypted = encrypted;
        }

        #region IAttributeChangeInfo Members

        public string Name
        {
            get { return name; }
        }

        public ArsAttributeOperation Operation
        {
            get { return operation; }
        }

        public ArsAttributeType Type
        {
            get { return type; }
        }

        /// <summary>
        /// When Encrypted is true, these are the attribute's encrypted values rather than its plain
        /// values.
        /// </summary>
        public IEnumerable<string> Values
        {
            get { return values; }
        }

        public bool Encrypted
        {
            get { return encrypted; }
        }

        #endregion
    }
}
