using System.Security.Principal;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.Data
{
    /// <summary>
    /// Computer account wrapper. ComputerName reads the same sAMAccountName attribute as
    /// SamAccountName.
    /// </summary>
    public class LegacyComputerObject : ArsPersonObject
    {
        internal LegacyComputerObject( IEnvironment environment, ArsConnection connection, IDirectoryObject directoryObject, ISearchResult searchResult )
            : base( environment, connection, directoryObject, searchResult )
        {
        }

        /// <summary>
        /// Attribute list used by default when computer objects are output.
        /// </summary>
        public static string[] DefaultOutputAttributes
        {
            get
            {
                return SnapinSettings.DefaultOutputPropertiesForComputerObject;
            }
        }

        /// <summary>
        /// The computer's NetBIOS name, e.g., COMPUTER39
        /// </summary>
        public string ComputerName
        {
            get
            {
                // Returns null when the attribute is absent, because GetAttributeValue yields null
                // here and the string casts pass it through.
                return (string)GetAttributeValue( "sAMAccountName" );
            }
        }

        /// <summary>
        /// The role the computer serves within the network: Workstation or DomainController
        /// </summary>
        public ComputerRole ComputerRole
        {
            get
            {
                object val = GetAttributeValue( "userAccountControl" );

                // A missing userAccountControl gives Undefined instead of unboxing a null into the
                // role lookup.
                if( val != null )
                {
                    return ComputerRoleUtility.GetComputerRole( (int)val );
                }

                return ComputerRole.Undefined;
            }
        }

        public SecurityIdentifier CreatorSid
        {
            get
            {
                // The as-cast yields null for an absent value, and null is returned then, as the
                // SecurityIdentifier constructor does not accept a null byte array.
                byte[] sidBytes = GetAttributeValue( "mS-DS-CreatorSID" ) as byte[];

                if( sidBytes == null )
                {
                    return null;
                }

                return new SecurityIdentifier( sidBytes, 0 );
            }
        }

        /// <summary>
        /// The computer's DNS name
        /// </summary>
        public string DnsName
        {
            get
            {
                return (string)GetAttributeValue( "dNSHostName" );
            }
        }

        /// <summary>
        /// The computer's physical location, for example "Bldg 4F Room 5".
        /// </summary>
        public string Location
        {
            get
            {
                return (string)GetAttributeValue( "location" );
            }
        }

        /// <summary>
        /// The distinguished name of the user or group designated as the manager of 
        /// this computer in Active Directory.
        /// </summary>
        public string ManagedBy
        {
            get
            {
                return (string)GetAttributeValue( "managedBy" );
            }
        }

        /// <summary>
        /// The computer OS name
        /// </summary>
        public string OSName
        {
            get
            {
                return (string)GetAttributeValue( "operatingSystem" );
            }
        }

        /// <summary>
        /// The computer OS version
        /// </summary>
        public string OSVersion
        {
            get
            {
                return (string)GetAttributeValue( "operatingSystemVersion" );
            }
        }

        /// <summary>
        /// The computer OS service pack
        /// </summary>
        public string OSServicePack
        {
            get
            {
                return (string)GetAttributeValue( "operatingSystemServicePack" );
            }
        }
    }
}
