using System;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory
{
    /// <summary>
    /// An attribute constraint whose name or value is not a string.
    /// </summary>
    public class AttributeConstraintFormatException : Exception
    {
        public AttributeConstraintFormatException()
            : base("An attribute constraint takes an attribute name and a string value.")
        {
        }
    }
}
