/*
 * Identifies an object by DN, an optional GUID, SID, NT account name and object class.
 */
using System;
using System.Security.Principal;
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory
{
    public interface IObjectInformation
    {
        string DN { get; }
        Guid? Guid { get; }
        SecurityIdentifier Sid { get; }
        string NTAccountName { get; }
        string ObjectClass { get; }
    }
}
