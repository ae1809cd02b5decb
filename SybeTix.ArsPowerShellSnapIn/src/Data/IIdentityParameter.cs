/*
 * An identity argument exposing both an IObjectIdentity and an IGenericDirectoryObject.
 */
using System;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.Data;
using SybeTix.ArsPowerShellSnapIn.UI;

namespace SybeTix.ArsPowerShellSnapIn.Data
{
    public interface IIdentityParameter
    {
        IObjectIdentity Identity { get; }
        IGenericDirectoryObject Object { get; }
    }
}
