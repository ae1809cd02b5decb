/*
 * Exposes directory object attributes as typed properties that read from and write to the cache
 * handed to the base constructor. The base class covers the predefined, link-disabled and
 * link-flags attributes, and the derived classes add a client SID and a report stylesheet.
 */
using System.DirectoryServices;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes
{
    public class EdsTopClass : CommonProperties, IEdsTopClass
    {
        public EdsTopClass(IObjectCache cache, IMultiValueAttributeReader reader)
            : base(cache, reader)
        {

        }

        public bool IsPredefined
        {
            get
            {
                // The value is cast with no null fallback, so a missing attribute raises an
                // exception here instead of defaulting.
                return (bool)Cache.GetAttributeValue("edsaIsPredefined");
            }
        }

        public bool LinkDisabled
        {
            get
            {
                object val = Cache.GetAttributeValue("edsaLinkDisabled");
                // A missing attribute reads as false.
                return val != null ? (bool)val : false;
            }
            set
            {
                Cache.SetAttributeValue("edsaLinkDisabled", value);
            }
        }

        public LinkFlags LinkFlags
        {
            get
            {
                object val = Cache.GetAttributeValue("edsaLinkFlags");
                // The flags are stored as an int, and a missing value reads as LinkFlags.This.
                return val != null ? (LinkFlags)(int)val : LinkFlags.This;
            }
            set
            {
                // Writing the int form keeps it readable by the getter's int cast.
                Cache.SetAttributeValue("edsaLinkFlags", (int)value);
            }
        }
    }
    
    internal class EdsClientSession : EdsTopClass, IEdsClientSession
    {
        public EdsClientSession(IObjectCache cache, IMultiValueAttributeReader reader)
            : base(cache, reader)
        {

        }

        public System.Security.Principal.SecurityIdentifier ClientSid
        {
            get
            {
                byte[] bytes = (byte[])Cache.GetAttributeValue("edsvaClientSid");
                // The bytes are parsed as a binary SID starting at offset 0.
                return new System.Security.Principal.SecurityIdentifier(bytes, 0);
            }
        }
    }
    internal class EdsRequestStorageConfiguration : EdsTopClass, IEdsRequestStorageConfiguration
    {
        public EdsRequestStorageConfiguration(IObjectCache cache, IMultiValueAttributeReader reader)
            : base(cache, reader)
        {

        }

        public string DeprovisionReportXslt
        {
            get
            {
                // The as cast yields null when the value is missing or not a string.
                return Cache.GetAttributeValue("edsvaHistoryReportXsltStylesheet") as string;
            }
        }
    }
}
