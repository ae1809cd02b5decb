/*
 * SearchDirect and SearchAll take the same inputs, a search config, an object DN, an attribute
 * name and controls, and both return IObjectCache items; only their names tell them apart.
 */
using System.Collections.Generic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory
{
    public interface IAttributeScopeQuery2
    {
        IEnumerable<IObjectCache> SearchDirect(IDirectorySearchConfig config, string objectDN, string attribute, IEnumerable<IControl> controls);

        IEnumerable<IObjectCache> SearchAll(IDirectorySearchConfig config, string objectDN, string attribute, IEnumerable<IControl> controls);
    }
}
