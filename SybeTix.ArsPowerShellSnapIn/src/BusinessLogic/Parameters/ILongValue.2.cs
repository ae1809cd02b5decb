namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters
{
    /// <summary>
    /// Provides integer representation of command parameter.
    /// </summary>
    public interface ILongValue
    {
        /// <summary>
        /// The parameter value as a 64-bit integer.
        /// </summary>
        long AsLong { get; }
    }
}
