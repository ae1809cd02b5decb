/*
 * Wraps the directory's root entry and turns its attributes into the naming context DNs that other
 * code uses to find the schema, configuration and default partitions. Several properties choose
 * between a product-specific attribute and the standard one, based on whether the connection is an
 * ARS connection. The default naming context is cached after it is first resolved. When the server
 * does not supply it directly, it is inferred from the namingContexts list.
 */
using System;

using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.Data
{
    /// <summary>
    /// Exposes common attributes of the RootDSE object.
    /// </summary>
    public class ArsRootDSEObject : LegacyDirectoryObject
    {
        #region Private Data

        /// <summary>
        /// Stays null until DefaultNamingContextDN resolves a value; if resolution yields null, the
        /// next call tries again.
        /// </summary>
        private string _defaultNamingContext;

        #endregion

        #region Properties

        public bool IsAdam
        {
            get
            {
                var result = false;

                // Any failure while reading or casting the attribute is swallowed, so a missing or
                // non-array supportedCapabilities simply reports false.
                try
                {
                    var supportedCapabilities = (Array) RawObject.GetAttributeValue("supportedCapabilities");

                    for(var index = 0; index < supportedCapabilities.GetLength(0); index++)
                    {
                        var supportedCapability = (string) supportedCapabilities.GetValue(index);

                        // Only an exact, case-sensitive match against this one capability string
                        // sets the result; every other entry is ignored.
                        if(supportedCapability == "1.2.840.113556.1.4.1851")
                        {
                            result = true;
                            break;
                        }
                    }
                }
                catch(Exception)
                {
                }

                return result;
            }
        }

        /// <summary>
        /// Alias of SchemaDN; both read schemaNamingContext.
        /// </summary>
        public string SchemaNamingContextDN
        {
            get
            {
                return SchemaDN;
            }
        }

        public string SchemaDN
        {
            get
            {
                return (string) GetAttributeValue("schemaNamingContext");
            }
        }

        public string ExtendedRightsDN
        {
            get
            {
                // ARS connections read a dedicated attribute; otherwise the DN is built, e.g.
                // "CN=Configuration,DC=a" becomes "CN=Extended-Rights,CN=Configuration,DC=a".
                if(Connection.Type == ArsConnectionType.ARS)
                {
                    return (string) GetAttributeValue("edsvaExtendedRightsDN");
                }

                return "CN=Extended-Rights," + (string) GetAttributeValue("configurationNamingContext");
            }
        }
   
        public string ConfigurationNamingContext
        {
            get
            {
                return Connection.Type == ArsConnectionType.ARS ? (string) GetAttributeValue("edsaEDMConfigurationDN") :
                    (string) GetAttributeValue("configurationNamingContext");
            }
        }

        public string ArsServerConfigurationDN
        {
            get
            {
                // Always reads the standard attribute, unlike ConfigurationNamingContext, which
                // switches to the ARS attribute on ARS connections.
                return (string) GetAttributeValue("configurationNamingContext");
            }
        }

        public string DefaultNamingContextDN
        {
            get
            {
                if(_defaultNamingContext == null)
                {
                    // This branch is chosen from Connection.Parameters.UseArs, not from
                    // Connection.Type as the other properties do.
                    if(Connection.Parameters.UseArs)
                    {
                        _defaultNamingContext = (string)GetAttributeValue("edsaActiveDirectoryDN");
                    }
                    else
                    {

                        if(RawObject.Contains("defaultNamingContext"))
                        {
                            _defaultNamingContext = (string) RawObject.GetAttributeValue("defaultNamingContext");
                        }

                        // Some servers are not returning us the default naming context,
                        //   so lets try to figure it out from the naming contexts.
                        // This just picks the first one that is not the configuration naming context.
                        if(_defaultNamingContext == null)
                        {
                            // Takes the first entry that does not contain "CN=Configuration"
                            // (case-sensitive). Entries that do contain it are remembered as a
                            // fallback, and the last one seen wins. For example,
                            // ["CN=Configuration,DC=a", "CN=Schema,CN=Configuration,DC=a", "DC=a"]
                            // yields "DC=a".
                            var namingContexts = (Array) RawObject.GetAttributeValue("namingContexts");

                            var schemaContext = (string) null;
                            for(var index = 0; index < namingContexts.GetLength(0); index++)
                            {
                                var namingContext = (string) namingContexts.GetValue(index);
                                const string configContainerName = "CN=Configuration";
                                if(namingContext.Contains(configContainerName))
                                {
                                    schemaContext = namingContext;
                                    continue;
                                }

                                _defaultNamingContext = namingContext;
                                break;
                            }

                            // Reached when every naming context contained "CN=Configuration"; the
                            // last such entry is used instead of returning null.
                            if(_defaultNamingContext == null)
                            {
                                _defaultNamingContext = schemaContext;
                            }
                        }                        
                    }
                }

                return _defaultNamingContext;
            }
        }

        /// <summary>
        /// Fixed value, so no directory read is needed to get the DN or Name.
        /// </summary>
        public override string DN
        {
            get
            {
                // Hard coded for Active Directory
                return "rootDSE";
            }
        }

        public override string Name
        {
            // Hard coded for Active Directory
            get
            {
                return "rootDSE";
            }
        }
        #endregion
        
        #region Internal Methods

        internal ArsRootDSEObject(IDirectoryObject directoryObject) : base(directoryObject)
        {
        }
        #endregion
    }
}
