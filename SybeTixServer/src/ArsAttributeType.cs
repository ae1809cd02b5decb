namespace SybeTixServer
{
    /// <summary>
    /// Provides a comprehensive list of values representing attribute types used by Active Directory attributes.
    /// These enumerations are useful when implementing custom authorization workflow rules using C# or VBScript modules
    /// (for instance when creating custom attribute comparison criteria and building/interpreting rule xml stream documents).
    /// </summary>
    public enum ArsAttributeType
    {
        /// <summary>
        /// Undefined
        /// </summary>
        Unspecified,

        /// <summary>
        /// Attribute type is a System.String
        /// </summary>
        String,

        /// <summary>
        /// Attribute type is a System.Boolean
        /// </summary>
        Boolean,

        /// <summary>
        /// Attribute type is a System.Int32
        /// </summary>
        Integer,

        /// <summary>
        /// Attribute type is a System.Int64
        /// </summary>
        LargeInteger,

        /// <summary>
        /// Attribute type is a System.DateTime
        /// </summary>
        DateTime,

        /// <summary>
        /// Attribute type is a byte[]
        /// </summary>
        OctetString,

        /// <summary>
        /// Attribute holds an object class name
        /// </summary>
        ObjectClass,

        /// <summary>
        /// Attribute type is a numeric string
        /// </summary>
        Numeric,

        /// <summary>
        /// Attribute type is a generalized time string
        /// </summary>
        GeneralizedTime,

        /// <summary>
        /// Attribute type is a case-insensitive string
        /// </summary>
        CaseIgnoreString
    }
}
