using System;
using System.Collections.Generic;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
    /// <summary>
    /// The objects a search yields, read one by one; disposing it releases the search.
    /// </summary>
    public interface IObjectSequence : IEnumerable<IObjectCache>, IDisposable
    {
    }
}
