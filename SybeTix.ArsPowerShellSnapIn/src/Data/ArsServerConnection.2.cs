using System;
using System.Collections;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Text;

using Microsoft.Win32;

using SybeTix.ArsPowerShellSnapIn;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;
using SybeTix.ArsPowerShellSnapIn.Utility;

namespace SybeTix.ArsPowerShellSnapIn.Data
{
	public sealed class ArsServerConnection : ArsConnection
	{
		internal ArsServerConnection( IEnvironment environment, ConnectionParameters param )
			: base( environment, param )
		{
		}

		private List<ArsDomainDNSObject> _managedDomains;
		public IList<ArsDomainDNSObject> ManagedDomains
		{
			get
			{
				// The list is built on first access and then reused, even when it ends up empty.
				if ( _managedDomains == null )
				{
					_managedDomains = new List<ArsDomainDNSObject>();
					using ( DirectorySearcher searcher = new DirectorySearcher( DefaultNamingContext.DirectoryEntry ) )
					{
						LdapFilter filter = LdapFilter.AttributeEqual( "objectClass", "domainDNS" );

						//	Search entire subtree under default naming context
						searcher.SearchScope = SearchScope.Subtree;
						searcher.Filter = filter.Evaluate();
						SearchResultCollection searchResults = searcher.FindAll();

						foreach ( SearchResult sr in searchResults )
						{
							string dn = AdsPath.GetDN( sr.Path );

							//	Get the object from the server and create corresponding ArsXxx managed object
							IdentityParameter identity = IdentityParameter.FromDN( dn );
							// Results that do not resolve to a domain object are skipped.
							ArsDomainDNSObject managedDomain = LookupObject( identity ) as ArsDomainDNSObject;
							if ( managedDomain != null )
							{
								_managedDomains.Add( managedDomain );
							}
						}
					}
				}
				return _managedDomains;
			}
		}

		protected override string LookupObjectDNByLdapFilter( string filter )
		{
			using ( DirectorySearcher searcher = new DirectorySearcher( DefaultNamingContext.DirectoryEntry ) )
			{
				searcher.Filter = filter;
				searcher.SearchScope = SearchScope.Subtree;
				searcher.PropertiesToLoad.Add( "distinguishedName" );

				//	Try searching the object within the entire managed domain
				SearchResult searchResult = searcher.FindOne();

				//	If the object could not be located through the above search attempt, try looking up the
				//		object in the special ADAM container
				if ( searchResult == null )
				{
					// Only the search root changes here. The filter, subtree scope and requested
					// properties stay from the first search.
					searcher.SearchRoot = AdamContainer.DirectoryEntry;

					//	Perform the search within the ADAM container
					searchResult = searcher.FindOne();
				}

				//	If the object could be located, return it now
				if ( searchResult != null )
				{
					// The value is present because "distinguishedName" was added to the properties
					// to load.
					string dn = (string)searchResult.Properties[ "distinguishedName" ][ 0 ];
					return dn;
				}
			}
			return null;
		}

		protected override string LookupObjectDNByUPN( IdentityParameter identity )
		{
			// The value is escaped so characters such as '*' or ')' in a principal name are
			// matched literally rather than read as filter syntax.
			string ldapFilter = string.Format( "(userPrincipalName={0})", EscapeLdapFilterValue( identity.Value ) );

			//	Look up AD DS object by UPN, falling back to the base lookup
			string result = this.LookupObjectDNByLdapFilter( ldapFilter ) ??
				base.LookupObjectDNByUPN( identity );

			return result;
		}

		/// <summary>
		/// Each special filter character becomes a backslash and two hex digits, so "a*b(c)" yields
		/// "a\2ab\28c\29". Null and empty input are returned unchanged.
		/// </summary>
		private static string EscapeLdapFilterValue( string value )
		{
			if ( string.IsNullOrEmpty( value ) )
				return value;

			StringBuilder escaped = new StringBuilder( value.Length );
			foreach ( char ch in value )
			{
				switch ( ch )
				{
					case '\\':
						escaped.Append( @"\5c" );
						break;
					case '*':
						escaped.Append( @"\2a" );
						break;
					case '(':
						escaped.Append( @"\28" );
						break;
					case ')':
						escaped.Append( @"\29" );
						break;
					case '\0':
						escaped.Append( @"\00" );
						break;
					default:
						escaped.Append( ch );
						break;
				}
			}
			return escaped.ToString();
		}

		protected override string LookupObjectDNByAccountName( IdentityParameter identity )
		{
			string result = null;

			//	Request signing and sealing of
			//	all data sent between the client and the ADsService's provider.
			AuthenticationTypes authenticationTypes = AuthenticationTypes.Secure
				| AuthenticationTypes.Signing
				| AuthenticationTypes.Sealing;
			if ( !string.IsNullOrEmpty( Parameters.ServiceName ) )
			{
				// When a service name is set, this value replaces the secure, signing and sealing
				// flags above instead of being combined with them.
				authenticationTypes = ( AuthenticationTypes ) 0x8000;
			}

			var edsiLookup = new global::Interop.ArsAdsi.EDSILookupClass();
			var pathBuilder = new AdsPathBuilder( "EDMS", Parameters.ServiceName );
			string userName =  string.IsNullOrEmpty(Parameters.NetworkCredential.Domain) ? 
				Parameters.NetworkCredential.UserName :
				Parameters.NetworkCredential.Domain + @"\" + Parameters.NetworkCredential.UserName;

			edsiLookup.Initialize2(
				pathBuilder.GetDirectoryPath( string.Empty ),
				userName,
				Parameters.NetworkCredential.Password,
				( int ) authenticationTypes );

			var refLookupRes = edsiLookup.ReverseLookup( string.Empty, identity.Value );

			if ( refLookupRes != null )
			{
				// Only the first reverse lookup entry is used, and any further entries are
				// ignored.
				foreach ( global::Interop.ArsAdsi.EDSIReverseLookupInfo refLookup in refLookupRes )
				{
					result = refLookup.DN;
					break;
				}
			}

			// A missing or empty DN from the reverse lookup falls back to the base lookup.
			if ( string.IsNullOrEmpty( result ) )
			{
				return base.LookupObjectDNByAccountName( identity );
			}

			return result;
		}

		protected override string LookupObjectDNByCanonicalName( IdentityParameter identity )
		{
			string canonicalName = identity.Value;

			//	Split the canonical name into its components
			string[] nameComponents = canonicalName.Split( '/' );
			// A root containing a dot is taken as a DNS domain name and converted to a domain DN.
			// Any other root becomes a single "CN=" component.
			string root = nameComponents[ 0 ].Trim();

			//	Build a distinguished name for the root object
			string rootDN = root.Contains( "." ) ?
				( ( DistinguishedName )DistinguishedName.FromDomainDNS( root ) ).ToString() :
				"CN=" + root;

			//	Look up the root object by its DN
			LegacyDirectoryObject rootObject = LookupObject( IdentityParameter.FromDN( rootDN ) );
			if ( rootObject == null )
				return null;

			//	If the canonical name refers to the root object itself or the child container of the root,
			//		return the DN of the root container
			int numComponents = nameComponents.Length;
			// A trailing slash, as in "root/", splits into the root and an empty string, so it
			// resolves to the root itself.
			if ( numComponents == 1 || ( numComponents == 2 && string.IsNullOrEmpty( nameComponents[ 1 ] ) ) )
				return rootObject.DN;

			if ( rootObject is ArsActiveDirectoryObject ||
				rootObject is ArsDomainDNSObject )
			{
				//	Determine the name of the object of interest
				string objectName = nameComponents[ numComponents - 1 ];

				//	Prepare a search request that will be processed locally
				ArsGetPreferences searchPreference = ArsGetPreferences.Default;
				searchPreference.Search.SizeLimit = 0;     //	no limit
				searchPreference.Search.SearchRoot = IdentityParameter.FromObject( rootObject );

				//	Specify the query for searching the object of interest by the value of the "name" attribute
				searchPreference.Search.AddFilter(
					LdapFilter.AttributeEqual( "name", objectName ) );

				//	Specify that canonical name has to be included in the search results
				searchPreference.Output.AddIncludedProperty( "canonicalName" );

				//	Specify that DN of the object found has to be included in the search results
				searchPreference.Output.AddIncludedProperty( "distinguishedName" );

				//	Run the search on the server
				ArsSearchResults searchResults = SearchForObjects( null, searchPreference );

				//	Find the object of interest in the search results by its canonical name
				foreach ( LegacyDirectoryObject obj in searchResults )
				{
					// The comparison ignores case under the current culture, and the first
					// matching object wins.
					if ( string.Equals(
						( string )obj.Properties[ "canonicalName" ], canonicalName, StringComparison.CurrentCultureIgnoreCase ) )
					{
						//	Found the object: return its DN now
						return obj.DN;
					}
				}

				//	The object of interest could not be found: return null
				return null;
			}

			//	Build the object DN from the given nameComponents
			StringBuilder dnBuilder = new StringBuilder();
			// Components are appended in reverse and the root included, so "Cfg/Sub/Obj" gives
			// "CN=Obj,CN=Sub,CN=Cfg".
			for ( int i = numComponents - 1; i >= 0; --i )
			{
				dnBuilder.Append( "CN=" + nameComponents[ i ] );
				if ( i != 0 )
					dnBuilder.Append( "," );
			}

			return dnBuilder.ToString();
		}

		protected override bool UseCurrentConnection( string serviceName )
		{
			// Always true, whatever service name is passed.
			return true;
		}

		public override ArsConnectionType Type
		{
			get
			{
				return ArsConnectionType.ARS;
			}
		}

		private LegacyDirectoryObject _adamContainer;

		public LegacyDirectoryObject AdamContainer
		{
			get
			{
				// The container is cached only once found, and a null lookup is retried on the
				// next access.
				if ( _adamContainer == null )
				{
					string adamdc = "CN=AD LDS (ADAM)";

					//	Look up the container by its DN
					IdentityParameter id = IdentityParameter.FromDN( adamdc );
					_adamContainer = LookupObject( id );
				}
				return _adamContainer;
			}
		}
	}
}
