// Stand-in for the ADSI COM type library (ActiveDs: IADs and its family, NameTranslate, LargeInteger); the objects are served by the directory stand-in through DirectoryHook.
using System;

namespace Interop.ActiveDs
{
    public interface IADs
    {
        string Name { get; }
        string Class { get; }
        string ADsPath { get; }
        string Parent { get; }
        void GetInfo();
        void SetInfo();
        object Get(string bstrName);
        void Put(string bstrName, object vProp);
        object GetEx(string bstrName);
        void PutEx(int lnControlCode, string bstrName, object vProp);
        void GetInfoEx(object vProperties, int lnReserved);
    }

    public interface IADsContainer : IADs
    {
        object Create(string className, string relativeName);
        void Delete(string bstrClassName, string bstrRelativeName);
        object MoveHere(string sourceName, string newName);
    }

    public interface IADsGroup : IADs
    {
        void Add(string bstrNewItem);
        void Remove(string bstrItemToBeRemoved);
    }

    public interface IADsUser : IADs
    {
        void SetPassword(string newPassword);
    }

    public interface IADsClass : IADs
    {
        object MandatoryProperties { get; }
        object OptionalProperties { get; }
        object NamingProperties { get; }
    }

    public interface IADsProperty : IADs
    {
        string Syntax { get; }
    }

    public interface IADsOpenDSObject
    {
        object OpenDSObject(string lpszDNName, string lpszUserName, string lpszPassword, int lnReserved);
    }

    public interface IADsNameTranslate
    {
        void Set(int lnSetType, string bstrADsPath);
        string Get(int lnFormatType);
    }

    public interface IADsLargeInteger
    {
        int HighPart { get; set; }
        int LowPart { get; set; }
    }

    public enum ADS_PROPERTY_OPERATION_ENUM
    {
        ADS_PROPERTY_CLEAR = 1,
        ADS_PROPERTY_UPDATE = 2,
        ADS_PROPERTY_APPEND = 3,
        ADS_PROPERTY_DELETE = 4,
    }

    public enum ADS_NAME_TYPE_ENUM
    {
        ADS_NAME_TYPE_1779 = 1,
        ADS_NAME_TYPE_NT4 = 3,
        ADS_NAME_TYPE_UNKNOWN = 8,
        /// <summary>A SID in its string form.</summary>
        ADS_NAME_TYPE_SID_OBJECT = 12,
    }

    public enum ADS_NAME_INITTYPE_ENUM
    {
        ADS_NAME_INITTYPE_DOMAIN = 1,
    }

    public enum ADS_USER_FLAG
    {
        ADS_UF_ACCOUNTDISABLE = 0x2,
        ADS_UF_LOCKOUT = 0x10,
        ADS_UF_DONT_EXPIRE_PASSWD = 0x10000,
    }

    /// <summary>A 64-bit value in its two halves.</summary>
    public class LargeIntegerClass : IADsLargeInteger
    {
        public int HighPart { get; set; }
        public int LowPart { get; set; }
    }

    /// <summary>Translates names between the ADS_NAME_TYPE_ENUM forms by asking the directory stand-in.</summary>
    public class NameTranslateClass : IADsNameTranslate
    {
        private int _type;
        private string _name;

        public void Init(int lnSetType, string bstrADsPath) { SybeTix.Stubs.DirectoryHook.EnsureLoaded(); }

        /// <summary>
        /// Drops the user, domain and password and goes on as Init does, whereas the ADSI InitEx
        /// binds with those credentials.
        /// </summary>
        public void InitEx(int lnSetType, string bstrADsPath, string bstrUserID, string bstrDomain, string bstrPassword) { Init(lnSetType, bstrADsPath); }

        public void Set(int lnSetType, string bstrADsPath)
        {
            SybeTix.Stubs.DirectoryHook.EnsureLoaded();
            if (SybeTix.Stubs.DirectoryHook.TranslateName(lnSetType, bstrADsPath, (int)ADS_NAME_TYPE_ENUM.ADS_NAME_TYPE_1779) == null)
                throw new System.Runtime.InteropServices.COMException("Name translation: could not find the name.", unchecked((int)0x80072116));
            _type = lnSetType;
            _name = bstrADsPath;
        }

        public string Get(int lnFormatType)
        {
            return SybeTix.Stubs.DirectoryHook.TranslateName(_type, _name, lnFormatType)
                ?? throw new System.Runtime.InteropServices.COMException("Name translation: could not find the name.", unchecked((int)0x80072116));
        }
    }
}
