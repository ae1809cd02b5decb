/*
 * Maps an access-control entry's cached attributes to typed .NET values and writes them back in
 * the same stored forms. The flag is held as int 1 or 0, GUIDs as byte arrays, and the trustee as
 * a SID in binary form. Each setter produces exactly the form its getter parses, so values
 * round-trip. The securable object's GUID is written through a separate method rather than a
 * property setter.
 */
using System;
using System.Security.Principal;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;
using NLog;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes
{
    public class EdsACEClass : EdsTopClass, IEdsACEClass
    {
        public EdsACEClass(IObjectCache cache, IMultiValueAttributeReader reader)
          : base(cache, reader)
        {
        }

        #region IEdsACEClass members

        public bool IsSynchronizedWithAD
        {
            get
            {
                object attval = Cache.GetAttributeValue("edsaIsSynchronizedWithAD");
                // Only the int 1 counts as true; null or any other int gives false, while a
                // non-int value makes the cast throw.
                if (attval == null || !((int)attval == 1))
                {
                    return false;
                }
                return true;
            }

            set
            {
                Cache.SetAttributeValue("edsaIsSynchronizedWithAD", value ? 1 : 0);
            }
        }

        public String AccessTemplateDN
        {
            get { return (string)Cache.GetAttributeValue("edsvaAccessTemplateDN"); }
        }

        public Guid AccessTemplateGUID
        {
            get
            {
                byte[] attval = (byte[])Cache.GetAttributeValue("edsaAccessTemplateGUID");
                // The Guid constructor needs exactly 16 bytes, so a missing or malformed attribute
                // throws here.
                return new Guid(attval);
            }

            set
            {
                // ToByteArray gives the same byte order the getter's constructor reads, so a value
                // written here reads back unchanged.
                Cache.SetAttributeValue("edsaAccessTemplateGUID", value.ToByteArray());
            }
        }

        public String SecurableObjectDN
        {
            get { return (string)Cache.GetAttributeValue("edsvaSecObjectDN"); }
        }

        public Guid SecurableObjectGuid
        {
            get
            {
                byte[] attval = (byte[])Cache.GetAttributeValue("edsaSecObjectGUID");
                return new Guid(attval);
            }
        }

        public void SetSecurableObjectGuid(Guid guid)
        {
            Cache.SetAttributeValue("edsaSecObjectGUID", guid.ToByteArray());
        }

        public SecurityIdentifier TrusteeSID
        {
            get
            {
                byte[] attval = (byte[])Cache.GetAttributeValue("edsaTrusteeSID");
                // The whole stored array is parsed as one SID, starting at offset 0.
                return new SecurityIdentifier(attval, 0);
            }

            set
            {
                // The buffer is sized from BinaryLength so that GetBinaryForm fills it exactly.
                byte[] binarySID = new byte[value.BinaryLength];
                value.GetBinaryForm(binarySID, 0);
                Cache.SetAttributeValue("edsaTrusteeSID", binarySID);
            }
        }

        #endregion
    }
}
