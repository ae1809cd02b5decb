using System;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;
using SybeTix.ArsPowerShellSnapIn.Utility;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Classes
{
    /// <summary>
    /// Provides indexed properties for common attributes.
    /// </summary>
    /// <remarks>
    /// Thread-safety: in general thread-safe. Resulting object is not thread-safe.
    /// </remarks>
    public class CommonProperties : ICommonProperties
    {
        private readonly IObjectCache _cache;

        private readonly IMultiValueAttributeReader _reader;

        /// <summary>
        /// Initializes a new instance of the <see cref="CommonProperties"/> class.
        /// </summary>
        /// <param name="cache">Object cache.</param>
        /// <param name="reader">Multi-value attribute reader.</param>
        public CommonProperties(IObjectCache cache, IMultiValueAttributeReader reader)
        {
            _cache = cache;
            _reader = reader;
        }

        /// <summary>
        /// Gets object cache.
        /// </summary>
        protected IObjectCache Cache
        {
            get { return _cache; }
        }

        /// <summary>
        /// Gets multi-value attribute reader.
        /// </summary>
        protected IMultiValueAttributeReader Reader
        {
            get { return _reader; }
        }

        /// <summary>
        /// Gets object's DN.
        /// </summary>
        /// <value>Object's DN.</value>
        public string DN
        {
            get { return this.Cache.Path.DN.ToString(); }
        }

        /// <summary>
        /// Gets object's class.
        /// </summary>
        /// <value>A value of "objectClass" attribute.</value>
        public string ObjectClass
        {
            get
            {
                object objectClassValue = Cache.GetAttributeValue("objectClass");
                var arrayValues = objectClassValue as object[];
                // A multi-valued objectClass yields its last value; e.g. {top, person,
                // organizationalPerson, user} gives "user". The array must hold at least one
                // element.
                if (arrayValues != null)
                {
                    return (string)arrayValues[arrayValues.Length - 1];
                }

                // A single value is cast directly: null gives null, and a non-string value throws
                // InvalidCastException.
                return (string)objectClassValue;
            }
        }
        
        /// <summary>
        /// Gets object class hierarchy.
        /// </summary>
        /// <value>Value of "objectClass" attribute as it is received from server.</value>
        public string[] ObjectClassHierarchy
        {
            get
            {
                object objectClassValue = Cache.GetAttributeValue("objectClass");
                // Keeps every value in server order, whereas ObjectClass returns only one.
                return QConvert.ToStringArray(objectClassValue);
            }
        }

        /// <summary>
        /// Gets object's GUID.
        /// </summary>
        /// <value>GUID of an object.</value>
        public Guid Guid
        {
            get
            {
                var value = Cache.GetAttributeValue("objectGUID") as byte[];
                // A missing or non-binary value gives Guid.Empty; a byte array must be exactly 16
                // bytes, or the Guid constructor throws.
                return value == null ? Guid.Empty : new Guid(value);
            }
        }
    }
}
