/*
 * Identifies a directory object by DN, optional GUID, SID and NT account name, plus its object
 * class.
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
