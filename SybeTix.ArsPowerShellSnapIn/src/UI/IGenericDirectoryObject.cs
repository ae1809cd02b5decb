/*
 * Exposes a directory object's cache together with its DN, canonical name, class name, GUID and
 * SID.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using System;
using System.Security.Principal;
namespace SybeTix.ArsPowerShellSnapIn.UI
{
    public interface IGenericDirectoryObject
    {
        IObjectCache Cache { get; }
        string DN { get; }
        string CanonicalName { get; }
        string ClassName { get; }
        Guid Guid { get; }
        SecurityIdentifier Sid { get; }
    }
}
