/*
 * Exposes the identity that the object interfaces share: the DN, the object class, its class
 * hierarchy and the Guid, plus class checks that accept one class name or an array of names.
 */
using System;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes
{
    public interface ICommonProperties
    {
        string DN { get; }
        string ObjectClass { get; }
        string[] ObjectClassHierarchy { get; }
        Guid Guid { get; }

        bool CheckObjectClass(string objectClass);
        bool CheckObjectClass(string[] objectClass);
        bool StrictCheckObjectClass(string objectClass);
        bool StrictCheckObjectClass(string[] objectClass);
    }
}
