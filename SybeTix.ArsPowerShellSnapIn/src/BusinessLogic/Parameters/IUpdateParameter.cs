namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters
{
    /// <summary>
    /// Provides input value that represents single directory object attribute and new attribute value. 
    /// </summary>
    public interface IUpdateParameter
    {
        /// <summary>
        /// Gets the new value of a directory object attribute. 
        /// </summary>
        object Value { get; }
    }
}
