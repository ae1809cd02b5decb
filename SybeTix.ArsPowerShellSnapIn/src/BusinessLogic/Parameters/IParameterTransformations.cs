using System.Collections.Generic;
using System.Security.Principal;

using SybeTix.ArsPowerShellSnapIn.Data;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters
{
    /// <summary>
    /// Provides functionality for mapping command parameters to the directory objects.
    /// </summary>
    public interface IParameterTransformations
    {
        /// <summary>
        /// Transforms character sequence parameter to the collection of strings.
        /// </summary>
        ICollection<string> SequenceToCollection(IEnumerable<string> sequence);

        /// <summary>
        /// Transforms single command parameter to the directory object distinguished name.
        /// </summary>
        string IdentityToDN(IIdentityParameter identity, string[] types);
        
        /// <summary>
        /// Transforms single command parameter to the directory object <see cref="System.Guid"/> value.
        /// </summary>
        System.Guid IdentityToGuid(IIdentityParameter identity);

        /// <summary>
        /// Transforms single command parameter to the directory object <see cref="SecurityIdentifier"/> value.
        /// </summary>
        SecurityIdentifier IdentityToSid(IIdentityParameter identity);

        /// <summary>
        /// Transforms enumerated command parameters to the list of directory object distinguished names.
        /// </summary>
        object[] IdentitiesToDN(IEnumerable<IIdentityParameter> identities, string[] types);
        
        /// <summary>
        /// Transforms enumerated string parameters to the list of directory object distinguished names.
        /// </summary>
        object[] StringsToDN(IEnumerable<string> strings, string[] types);
        
        /// <summary>
        /// Transforms single integer value to <see cref="long"/> value.
        /// </summary>
        object LongValueToLong(ILongValue value);
        
        /// <summary>
        /// Transforms enumerated long values to a list of <see cref="long"/> values.
        /// </summary>
        object[] LongValuesToLong(IEnumerable<ILongValue> values);
    }
}
