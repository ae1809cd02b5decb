/*
 * Declares read-only identity data for a directory object: DN, canonical name, class name, GUID
 * and security identifier, plus an object cache.
 */
using System;
using System.Security.Principal;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;

namespace SybeTix.ArsPowerShellSnapIn.UI
{
    public interface IGenericDirectoryObject
    {
        #region Properties

        IObjectCache Cache { get; }
        string DN { get; }
        string CanonicalName { get; }
        string ClassName { get; }
        Guid Guid { get; }
        SecurityIdentifier Sid { get; }

        #endregion
    }
}
