using System.Collections.Generic;
using System.Linq;
using SybeTixServer.XmlObjects;

namespace SybeTixServer.Common.Services.Configuration.Activities
{
    /// <summary>
    /// Wraps one token sequence used as a single attribute value.
    /// </summary>
    public class CRUDAttributeValueDefinition
    {
        /// <summary>
        /// Defines the value to use when modifying the target attribute.
        /// </summary>
        public ArsToken[] Value
        {
            get;
            set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CRUDAttributeValueDefinition"/> class.
        /// </summary>
        public CRUDAttributeValueDefinition()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CRUDAttributeValueDefinition"/> class
        /// based on the <see cref="XmlCRUDAttributeValueDefinition"/> object.
        /// </summary>
        /// <param name="obj">The <see cref="XmlCRUDAttributeValueDefinition"/> object that provides input to initialize
        /// the instance.</param>
        public CRUDAttributeValueDefinition(XmlCRUDAttributeValueDefinition obj)
        {
            // The token array is shared, not cloned.
            this.Value = obj.Value;
        }

        /// <summary>
        /// Provides a <see cref="XmlCRUDAttributeValueDefinition"/> object based on the activity definition.
        /// </summary>
        public XmlCRUDAttributeValueDefinition ToXmlObject()
        {
            var xmlModel = new XmlCRUDAttributeValueDefinition();
            xmlModel.Value = this.Value;
            return xmlModel;
        }
    }

    /// <summary>
    /// One attribute change: a name, an operation and zero or more values.
    /// </summary>
    public class CRUDAttributeDefinition
    {
        /// <summary>
        /// Specifies the name of the target attribute.
        /// </summary>
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// Specifies the operation to use when modifying the attribute.
        /// </summary>
        public ArsAttributeOperation Operation
        {
            get;
            set;
        }

        /// <summary>
        /// Specifies the list of values to use when modifying the target attribute.
        /// </summary>
        public List<CRUDAttributeValueDefinition> Values
        {
            get;
            set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CRUDAttributeDefinition"/> class.
        /// </summary>
        public CRUDAttributeDefinition()
        {
            // A new attribute defaults to the server's own choice of operation.
            this.Operation = ArsAttributeOperation.ServerDefault;
            this.Values = new List<CRUDAttributeValueDefinition>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CRUDAttributeDefinition"/> class
        /// based on the <see cref="XmlCRUDAttributeDefinition"/> object.
        /// </summary>
        /// <param name="obj">The <see cref="XmlCRUDAttributeDefinition"/> object that provides input to initialize
        /// the instance.</param>
        public CRUDAttributeDefinition(XmlCRUDAttributeDefinition obj)
        {
            this.Name = obj.Name;
            this.Operation = obj.Operation;
            // Unlike the activity constructors, this one tolerates a missing Values array by
            // substituting an empty list.
            this.Values = obj.Values != null ? obj.Values.Select(item => new CRUDAttributeValueDefinition(item)).ToList() : new List<CRUDAttributeValueDefinition>();
        }

        /// <summary>
        /// Provides a <see cref="XmlCRUDAttributeDefinition"/> object based on the activity definition.
        /// </summary>
        public XmlCRUDAttributeDefinition ToXmlObject()
        {
            var xmlModel = new XmlCRUDAttributeDefinition();
            xmlModel.Name = this.Name;
            xmlModel.Operation = this.Operation;
            // An empty Values list serializes as an empty array, not null.
            xmlModel.Values = this.Values.Select(item => item.ToXmlObject()).ToArray();
            return xmlModel;
        }

        public static CRUDAttributeDefinition FromXmlObject(XmlCRUDAttributeDefinition obj)
        {
            return new CRUDAttributeDefinition(obj);
        }
    }

    /// <summary>
    /// Identifies an object by naming rule tokens; a default instance has a null Rule.
    /// </summary>
    public class CRUDEntityDefinition
    {
        /// <summary>
        /// Specifies the naming rule tokens that identify the target object.
        /// </summary>
        public ArsToken[] Rule
        {
            get;
            set;
        }

        public CRUDEntityDefinition()
        {
        }

        public CRUDEntityDefinition(XmlCRUDEntityDefinition obj)
        {
            // The Rule array is shared with the XML object, not copied.
            this.Rule = obj.Rule;
        }

        public XmlCRUDEntityDefinition ToXmlObject()
        {
            var xmlModel = new XmlCRUDEntityDefinition();
            xmlModel.Rule = this.Rule;
            return xmlModel;
        }

        public static CRUDEntityDefinition FromXmlObject(XmlCRUDEntityDefinition obj)
        {
            return new CRUDEntityDefinition(obj);
        }
    }
}
