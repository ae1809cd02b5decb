/*
 * Adds SID-based identity to a directory object: the SID, an account name translated from it, and
 * the groups in the object's token. Each of the three is computed on first access and cached in a
 * field for the object's lifetime. TokenGroups resolves each SID in the tokenGroups attribute
 * through the connection and uses an ArsUnknownSidObject where no security principal is found,
 * giving one entry per SID.
 */
using System.Collections.Generic;
using System.DirectoryServices;
using System.Security.Principal;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;
using SybeTix.ArsPowerShellSnapIn.Utility;

namespace SybeTix.ArsPowerShellSnapIn.Data
{
    public class ArsSecurityPrincipalObject : LegacyDirectoryObject
    {
        /// <summary>
        /// Cached AccountName result; null means not yet computed.
        /// </summary>
        private string _accountName;
        private SecurityIdentifier _sid;
        /// <summary>
        /// Null until TokenGroups is first read; afterwards a list, empty when the attribute is
        /// absent.
        /// </summary>
        private List<ArsSecurityPrincipalObject> _tokenGroups;

        public ArsSecurityPrincipalObject( IEnvironment environment, ArsConnection connection, IDirectoryObject directoryObject, ISearchResult searchResult )
            : base( environment, connection, directoryObject, searchResult )
        {
        }

        public virtual string AccountName
        {
            get
            {
                if( _accountName == null )
                {
                    try
                    {
                        // Translation yields an account in "DOMAIN\name" form; any failure, such
                        // as a SID that cannot be mapped, falls through to the DN.
                        NTAccount account = (NTAccount)Sid.Translate( typeof( NTAccount ) );

                        _accountName = account.Value;
                    }
                    catch( System.Exception )
                    {
                        // The fallback is cached as well, so translation is not retried on later
                        // reads.
                        _accountName = DN;
                    }
                }

                return _accountName;
            }
        }

        /// <summary>
        /// Subclasses with another SID source override this, as ArsUnknownSidObject does with a SID
        /// given to its constructor.
        /// </summary>
        public override SecurityIdentifier Sid
        {
            get
            {
                if( _sid == null )
                {
                    // ADAM objects may not have objectSid attribute.
                    // A derived class should override the Sid property in this case. 
                    byte[] sid = (byte[])GetAttributeValue( "objectSid" );

                    _sid = new SecurityIdentifier( sid, 0 );
                }

                return _sid;
            }
        }

        public IEnumerable<ArsSecurityPrincipalObject> TokenGroups
        {
            get
            {
                if( _tokenGroups == null )
                {
                    _tokenGroups = new List<ArsSecurityPrincipalObject>();

                    // Go through each tokenGroup and search for the associated object.

                    object tokenGroupsObj = GetAttributeValue( "tokenGroups" );

                    if( tokenGroupsObj != null )
                    {
                        // A single value and a multi-valued array are both gathered into one list
                        // so the loop below treats them alike.
                        List<object> tokenGroupsList = new List<object>();

                        if( tokenGroupsObj is object[] )
                        {
                            object[] tokenGroupsArray = tokenGroupsObj as object[];

                            foreach( object obj in tokenGroupsArray )
                            {
                                tokenGroupsList.Add( obj );
                            }
                        }
                        else
                        {
                            tokenGroupsList.Add( tokenGroupsObj );
                        }

                        foreach( object tokenGroup in tokenGroupsList )
                        {
                            // Each value is parsed as SID bytes from offset 0 and then looked up
                            // by SID.
                            SecurityIdentifier sid = new SecurityIdentifier( tokenGroup as byte[], 0 );

                            IdentityParameter id = IdentityParameter.FromSid( sid );

                            LegacyDirectoryObject group = Connection.LookupObject( id );

                            // A null lookup result, or an object that is not a security principal,
                            // becomes an ArsUnknownSidObject for that SID.
                            ArsSecurityPrincipalObject securityPrincipal =
                                group as ArsSecurityPrincipalObject ?? new ArsUnknownSidObject( Environment, Connection, sid );

                            _tokenGroups.Add( securityPrincipal );
                        }
                    }
                }

                return _tokenGroups;
            }
        }
    }
}
