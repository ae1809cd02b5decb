// Stand-in for the COM calls of System.Runtime.InteropServices.Marshal (BindToMoniker, FinalReleaseComObject), which throw on Linux.
// It is declared in the namespace that encloses the directory-access layer's calling files, so that C# finds it before the using-imported
// System.Runtime.InteropServices.Marshal there; that layer calls no other member of Marshal.
using SybeTix.Stubs;

namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess
{
    public static class Marshal
    {
        /// <summary>Binds an ADSI moniker: "LDAP:", "GC:" or "EDMS:" gives the namespace object (IADsOpenDSObject), a full path the object.</summary>
        public static object BindToMoniker(string monikerName)
        {
            DirectoryHook.EnsureLoaded();
            return DirectoryHook.Bind(monikerName, null, null, 0);
        }

        /// <summary>The stand-in's objects are managed objects: there is no reference count to release.</summary>
        public static int FinalReleaseComObject(object o) => 0;
    }
}
