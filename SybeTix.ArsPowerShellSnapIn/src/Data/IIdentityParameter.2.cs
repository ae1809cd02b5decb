/*
 * An identity argument that carries both an IObjectIdentity and an IGenericDirectoryObject.
 */
using System;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.UI;

namespace SybeTix.ArsPowerShellSnapIn.Data
{
    public interface IIdentityParameter
    {
        IObjectIdentity Identity { get; }
        IGenericDirectoryObject Object { get; }
    }
}
