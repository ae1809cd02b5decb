using System;
using System.Collections.Generic;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services
{
    /// <summary>
    /// The values of a multi-valued attribute, read page by page; disposing it releases the search.
    /// </summary>
    public interface IValueEnumerator : IEnumerable<object>, IDisposable
    {
    }
}
