using System.Collections;
using System.Management.Automation;

namespace SybeTix.ArsPowerShellSnapIn.Data
{
    /// <summary>
    /// Provides common interface for passing modifications to the directory objects.
    /// </summary>
    public interface IObjectAttributesParameter
    {
        /// <summary>
        /// Gets the type of provided modifications.
        /// </summary>
        ObjectAttributesType Type { get; }
        
        /// <summary>
        /// Returns modifications as a <see cref="Hashtable"/>.
        /// </summary>
        Hashtable AsHashtable { get; }

        /// <summary>
        /// Returns modifications as a <see cref="PSObject"/>.
        /// </summary>
        PSObject AsPSObject { get; }
    }
}
