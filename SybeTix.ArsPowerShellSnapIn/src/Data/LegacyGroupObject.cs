using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;
using SybeTix.ArsPowerShellSnapIn.Utility;

namespace SybeTix.ArsPowerShellSnapIn.Data
{
    /// <summary>
    /// Group wrapper that reads mail and membership attributes and maps the groupType bit field to
    /// GroupType and GroupScope.
    /// </summary>
    public class LegacyGroupObject : GroupAdsiConnection
    {
        /// <summary>
        /// Bit values in groupType. The scope bits are meant to be exclusive and the security bit
        /// is independent, e.g. a global security group is 0x80000002.
        /// </summary>
        public const uint GROUP_SCOPE_GLOBAL = 2;
        public const uint GROUP_SCOPE_DOMAIN_LOCAL = 4;
        public const uint GROUP_SCOPE_UNIVERSAL = 8;
        public const uint GROUP_TYPE_SECURITY = 0x80000000;

        public LegacyGroupObject( IEnvironment env, ArsConnection connection, IDirectoryObject directoryObject, ISearchResult searchResult )
            : base( env, connection, directoryObject, searchResult )
        {
        }

        public static string[] DefaultOutputAttributes
        {
            get
            {
                return SnapinSettings.DefaultOutputPropertiesForGroupObject;
            }
        }

        protected uint ADGroupType
        {
            get
            {
                object value = GetAttributeValue( "groupType" );

                if( value == null )
                {
                    // An absent groupType reads as 0, which maps to Distribution and an Undefined
                    // scope.
                    return 0;
                }

                // groupType comes back as a signed int and the security bit is its sign bit, so it
                // is reinterpreted as uint, e.g. -2147483646 becomes 0x80000002.
                return (uint)(int)value;
            }
            set
            {
                // Written back as a signed int, the inverse of the getter's cast.
                SetAttributeValue( "groupType", (int)value );
            }
        }

        /// <summary>
        /// The group's alias.
        /// </summary>
        public string Alias
        {
            get
            {
                return (string)GetAttributeValue( "mailNickname" );
            }
        }

        /// <summary>
        /// The group's email address.
        /// </summary>
        public string Email
        {
            get
            {
                return (string)GetAttributeValue( "mail" );
            }
        }

        /// <summary>
        /// The group's email addresses.
        /// </summary>
        public string[] EmailAddresses
        {
            get
            {
                return QConvert.ToStringArray( GetAttributeValue( "proxyAddresses" ) );
            }
        }

        /// <summary>
        /// The group's NetBIOS name.
        /// </summary>
        public string GroupName
        {
            get
            {
                return SamAccountName;
            }
        }

        /// <summary>
        /// The group's manager.
        /// </summary>
        public string ManagedBy
        {
            get
            {
                return (string)GetAttributeValue( "managedBy" );
            }
        }

        /// <summary>
        /// The group's type.
        /// </summary>
        public GroupType GroupType
        {
            get
            {
                if( IsAdamObject )
                {
                    // ADAM groups have no corresponding groupType attribute in ADAM schema.
                    // For an ADAM group, the underlying groupType attribute value is the default value of this attribute.
                    // The default value cannot be used to properly reveal the type of this group.
                    // Therefore, we do not expose the significance of groupType attribute to the user in case of an ADAM group.
                    return GroupType.Undefined;
                }

                if( ( ADGroupType & GROUP_TYPE_SECURITY ) == 0 )
                {
                    return GroupType.Distribution;
                }
                return GroupType.Security;
            }
            set
            {
                // Undefined leaves groupType untouched instead of clearing any bits.
                if( value == GroupType.Undefined )
                {
                    // Skip unspecified group type
                    return;
                }

                // Only the security bit changes; the scope bits are kept.
                if( value == GroupType.Security )
                {
                    ADGroupType |= GROUP_TYPE_SECURITY;
                }
                else
                {
                    ADGroupType &= ~GROUP_TYPE_SECURITY;
                }
            }
        }

        /// <summary>
        /// Scope group's for a security or distribution group. 
        /// Valid values: GroupScope.Global, GroupScope.DomainLocal, GroupScope.Universal.
        /// </summary>
        public GroupScope GroupScope
        {
            get
            {
                if( IsAdamObject )
                {
                    // ADAM groups have no corresponding groupType attribute in ADAM schema.
                    // For an ADAM group, the underlying groupType attribute value is the default value of this attribute.
                    // The default value cannot be used to properly reveal the type of this group.
                    // Therefore, we do not expose the significance of groupType attribute to the user in case of an ADAM group.
                    return GroupScope.Undefined;
                }

                // Checked in this order, so if more than one scope bit is set, DomainLocal wins,
                // then Global.
                if( ( ADGroupType & GROUP_SCOPE_DOMAIN_LOCAL ) != 0 )
                {
                    return GroupScope.DomainLocal;
                }
                if( ( ADGroupType & GROUP_SCOPE_GLOBAL ) != 0 )
                {
                    return GroupScope.Global;
                }
                if( ( ADGroupType & GROUP_SCOPE_UNIVERSAL ) != 0 )
                {
                    return GroupScope.Universal;
                }
                return GroupScope.Undefined;
            }

            set
            {
                // Note that the value of ADS_GROUP_SCOPE_UNDEFINED is zero
                if( value == GroupScope.Undefined )
                {
                    // Skip unspecified group scope
                    return;
                }

                // Clears the other two scope bits and sets the chosen one on a local copy, then
                // writes once. The security bit is kept, e.g. 0x80000002 set to Universal gives
                // 0x80000008.
                uint groupType = ADGroupType;

                switch( value )
                {
                    case GroupScope.DomainLocal:
                        groupType &= ~GROUP_SCOPE_GLOBAL;
                        groupType &= ~GROUP_SCOPE_UNIVERSAL;
                        groupType |= GROUP_SCOPE_DOMAIN_LOCAL;
                        break;

                    case GroupScope.Global:
                        groupType &= ~GROUP_SCOPE_DOMAIN_LOCAL;
                        groupType &= ~GROUP_SCOPE_UNIVERSAL;
                        groupType |= GROUP_SCOPE_GLOBAL;
                        break;

                    case GroupScope.Universal:
                        groupType &= ~GROUP_SCOPE_DOMAIN_LOCAL;
                        groupType &= ~GROUP_SCOPE_GLOBAL;
                        groupType |= GROUP_SCOPE_UNIVERSAL;
                        break;
                }

                ADGroupType = groupType;
            }
        }

        /// <summary>
        /// The value of RelativeId as written to the primary group member.
        /// </summary>
        public int PrimaryGroupToken
        {
            get
            {
                return (int)GetAttributeValue( "primaryGroupToken" );
            }
        }

        public string[] Members
        {
            get
            {
                return QConvert.ToStringArray( GetAttributeValue( "member" ) );
            }
        }

        /// <summary>
        /// Same values as Members, exposed under the attribute's own name 'member'.
        /// </summary>
        public string[] Member
        {
            get
            {
                return Members;
            }
        }

        public void AddMember( LegacyDirectoryObject member )
        {
            // A PutEx append adds this DN to the multi-valued member attribute without rewriting
            // the existing values.
            AdsiUtility.UpdateUsingPutEx( DirectoryEntry, "member", new object[] { member.DN }, global::Interop.ActiveDs.ADS_PROPERTY_OPERATION_ENUM.ADS_PROPERTY_APPEND );
        }

        public void RemoveMember( LegacyDirectoryObject member )
        {
            // A PutEx delete removes only this DN from member and leaves the other values in
            // place.
            AdsiUtility.UpdateUsingPutEx( DirectoryEntry, "member", new object[] { member.DN }, global::Interop.ActiveDs.ADS_PROPERTY_OPERATION_ENUM.ADS_PROPERTY_DELETE );
        }
    }
}
