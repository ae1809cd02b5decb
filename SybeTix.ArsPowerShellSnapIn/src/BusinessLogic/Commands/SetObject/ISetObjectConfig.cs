/*
 * Carries the settings for one set-object run: the attributes to write, three name collections for
 * including and excluding, a deserialize flag, a creation flag and the controls to send.
 */
using System.Collections.Generic;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.SetObject
{
    public interface ISetObjectConfig
    {
        IEnumerable<IAttribute> ObjectAttributes { get; }
        ICollection<string> ExcludeAttributes { get; }
        ICollection<string> IncludeAttributes { get; }
        ICollection<string> DefaultExcludedAttributes { get; }
        bool DeserializeAttributes { get; }
        bool IsCreation { get; }
        IEnumerable<BusinessLogic.Directory.IControl> Controls { get; }
    }
}
