// Stand-in for the management service's ADSI type library (ArsAdsi: IEDM, IEDMClass, the lookup class and its result lists); served by the directory stand-in through DirectoryHook.
using System.Collections;
using System.Collections.Generic;
using Interop.ActiveDs;

namespace Interop.ArsAdsi
{
    /// <summary>The service's side of a bound object: its controls and its request channel.</summary>
    public interface IEDM
    {
        object get_Control(string name, bool flag);
        void set_Control(string name, bool flag, object value);
        string ExecuteRequest(string request);
    }

    public interface IEDMClass
    {
        string SchemaObjectCN { get; }
    }

    public interface IEDMLookupInfo
    {
        string PrintableName { get; }
        string DN { get; }
    }

    public interface IEDMLookupInfoList : IEnumerable { }

    public interface IEDMReverseLookupInfo
    {
        string DN { get; }
    }

    public interface IEDMReverseLookupInfoList : IEnumerable { }

    public interface IEDMLookup
    {
        IEDMLookupInfoList LookupSIDs(string sids);
        IEDMReverseLookupInfoList ReverseLookup(string domain, string name);
    }

    public class EDSILookupInfo : IEDMLookupInfo
    {
        public string PrintableName { get; set; }
        public string DN { get; set; }
    }

    public class EDSILookupInfoList : List<EDSILookupInfo>, IEDMLookupInfoList { }

    public class EDSIReverseLookupInfo : IEDMReverseLookupInfo
    {
        public string DN { get; set; }
    }

    public class EDSIReverseLookupInfoList : List<EDSIReverseLookupInfo>, IEDMReverseLookupInfoList { }

    /// <summary>Looks up SIDs and account names in the directory stand-in.</summary>
    public class EDSILookupClass : IEDMLookup
    {
        public void Initialize2(string path, string user, string password, int flags)
        {
            SybeTix.Stubs.DirectoryHook.EnsureLoaded();
        }

        /// <summary>A SID string (several separated by ';') to the account's "DOMAIN\name" and DN.</summary>
        public IEDMLookupInfoList LookupSIDs(string sids)
        {
            var list = new EDSILookupInfoList();
            foreach (string sid in sids.Split(';'))
            {
                string dn = Translate(sid, ADS_NAME_TYPE_ENUM.ADS_NAME_TYPE_SID_OBJECT, ADS_NAME_TYPE_ENUM.ADS_NAME_TYPE_1779);
                if (dn != null)
                    list.Add(new EDSILookupInfo { DN = dn, PrintableName = Translate(sid, ADS_NAME_TYPE_ENUM.ADS_NAME_TYPE_SID_OBJECT, ADS_NAME_TYPE_ENUM.ADS_NAME_TYPE_NT4) ?? dn });
            }
            return list;
        }

        /// <summary>An account name (with its domain, or in any form the directory knows when the domain is empty) to its DN.</summary>
        public EDSIReverseLookupInfoList ReverseLookup(string domain, string name)
        {
            var list = new EDSIReverseLookupInfoList();
            string dn = string.IsNullOrEmpty(domain)
                ? Translate(name, ADS_NAME_TYPE_ENUM.ADS_NAME_TYPE_UNKNOWN, ADS_NAME_TYPE_ENUM.ADS_NAME_TYPE_1779)
                : Translate(domain + "\\" + name, ADS_NAME_TYPE_ENUM.ADS_NAME_TYPE_NT4, ADS_NAME_TYPE_ENUM.ADS_NAME_TYPE_1779);
            if (dn != null)
                list.Add(new EDSIReverseLookupInfo { DN = dn });
            return list;
        }

        IEDMReverseLookupInfoList IEDMLookup.ReverseLookup(string domain, string name) => ReverseLookup(domain, name);

        private static string Translate(string name, ADS_NAME_TYPE_ENUM from, ADS_NAME_TYPE_ENUM to)
        {
            SybeTix.Stubs.DirectoryHook.EnsureLoaded();
            return SybeTix.Stubs.DirectoryHook.TranslateName((int)from, name, (int)to);
        }
    }

    /// <summary>The lookup class under the name the older callers use.</summary>
    public class EDSILookup : EDSILookupClass { }
}
