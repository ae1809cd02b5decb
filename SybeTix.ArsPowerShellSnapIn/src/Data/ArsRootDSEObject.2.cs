using System;

using DS = System.DirectoryServices;

namespace SybeTix.ArsPowerShellSnapIn.Data {
	/// <summary>
	/// Represents rootDSE object in Active Directory.
	/// </summary>
	public class ArsRootDSEObject : LegacyDirectoryObject {
		private string _defaultNamingContext;

		/// <summary>
		/// Constructs the object given a DirectoryObject instance.
		/// Internal use only.
		/// </summary>
		/// <param name="directoryObject">The associated DirectoryObject instance.</param>
		internal ArsRootDSEObject(SybeTix.ArsPowerShellSnapIn.DirectoryAccess.IDirectoryObject directoryObject)
			: base(directoryObject) {
		}

        /// <summary>
        /// Determines whether the object represents an AD LDS (formerly ADAM) RootDSE.
        /// </summary>
        public bool IsAdam {
            get {
                bool adam = false;
                try {
                    // Any failure here, such as a missing attribute or a non-string value, is
                    // swallowed and reported as not AD LDS.
                    Array supportedCapabilities = (Array)( RawObject.GetAttributeValue( "supportedCapabilities" ) );
                    for ( int i = 0; i < supportedCapabilities.GetLength( 0 ); i++ ) {
                        string attrVal = (string)supportedCapabilities.GetValue( i );
                        // The match is exact and case-sensitive against the capability OID that
                        // marks an AD LDS instance.
                        if ( attrVal == "1.2.840.113556.1.4.1851" ) {
                            adam = true;
                            break;
                        }
                    }
                }
                catch ( Exception ) {
                }
                return ( adam );
            }
        }

		#region Properties

		/// <summary>
		/// Returns a DN of the schema naming context.
		/// </summary>
		public string SchemaNamingContextDN { get { return this.SchemaDN; } }
		/// <summary>
		/// This property has been deprecated.
		/// </summary>
		public string SchemaDN { get { return ( string ) GetAttributeValue( "schemaNamingContext" ); } }

		/// <summary>
		/// Read-only property which returns a DN of the 'Extended-Rights' container. 
		/// </summary>
		public string ExtendedRightsDN {
			get {
				// ARS connections publish the container DN directly; other connections build it
				// from the configuration naming context.
				if ( Connection.Type == ArsConnectionType.ARS ) {
					return ( string ) GetAttributeValue( "edsvaExtendedRightsDN" );
				}
				return "CN=Extended-Rights," + ( string ) GetAttributeValue( "configurationNamingContext" );
			}
		}

		/// <summary>
		/// Returns a DN of the configuration container corresponding to the current connection.
		/// </summary>
		public string ConfigurationNamingContext {
			get {
				// For ARS connections the EDM configuration DN is returned, not the server's own
				// configuration naming context.
				if ( Connection.Type != ArsConnectionType.ARS ) {
					return ( string ) GetAttributeValue( "configurationNamingContext" );
				}
				return ( string ) GetAttributeValue( "edsaEDMConfigurationDN" );
			}
		}

		/// <summary>
		/// Read-only property which returns the configurationNamingContext attribute of rootDSE.
		/// </summary>
		public string ArsServerConfigurationDN {
			get {
				return ( string ) GetAttributeValue( "configurationNamingContext" );
			}
		}

		/// <summary>
		/// Returns a DN of the default naming context.
		/// If the naming context is not explicitly specified when connecting to the domain, the server 
		/// connected to provides some naming context that is also called the default one. In case of Active Directory
		/// domain controller, the server returns the domain naming context; in case of ADAM/AD LDS, it returns 
		/// a non-configuration naming context.
		/// </summary>
		/// <value>The default naming context, or null none of the available naming contexts can be selected as the default one.</value>
		public string DefaultNamingContextDN {
			get {
				// The value is computed once and cached. A null result is not cached, so it is
				// worked out again on every read.
				if ( _defaultNamingContext == null ) {
					if ( Connection.Parameters.UseArs )
						_defaultNamingContext = ( string ) GetAttributeValue( "edsaActiveDirectoryDN" );
					else {
						if ( RawObject.Contains( "defaultNamingContext" ) )
							_defaultNamingContext = ( string ) RawObject.GetAttributeValue( "defaultNamingContext" );
						if ( _defaultNamingContext == null ) {
							// Try to select the naming context from available, if not available explicitly.
							Array namingContexts = (Array)( RawObject.GetAttributeValue( "namingContexts" ) );
							string configurationNamingContext = null;
							// The first naming context without "CN=Configuration" wins. For
							// example, given ("CN=Configuration,DC=x", "DC=x"), the result is
							// "DC=x".
							for ( int i = 0; i < namingContexts.GetLength( 0 ); i++ ) {
								string namingContext = (string)namingContexts.GetValue( i );
								// Skip configuration naming context.
								const string CONFIGURATION_CN = "CN=Configuration";
								// This is a substring test, so any DN that contains
								// "CN=Configuration" anywhere is skipped.
								if ( namingContext.Contains( CONFIGURATION_CN ) )
									configurationNamingContext = namingContext;
								else {
									_defaultNamingContext = namingContext;
									break;
								}
							}
							// If no non-configuration naming context is available, then use configuration one, which,
							// as mentioned above, can be the only naming context available.
							// AD LDS always has at least one non-configuration naming context, so 
							// this will always be the case for Active Directory domain controller only.
							if ( _defaultNamingContext == null )
								_defaultNamingContext = configurationNamingContext;
						}
					}
				}
				return _defaultNamingContext;
			}
		}

		/// <summary>
		/// This property has been deprecated.
		/// Domain naming context name.
		/// </summary>
		public string DomainNamingContextDN { get { return this.DefaultNamingContextDN; } }

		/// <summary>
		/// Distinguished name of the object.
		/// </summary>
		public override string DN { get { return "rootDSE"; } }
		/// <summary>
		/// Relative distinguished name of the object.
		/// </summary>
		public override string Name { get { return "rootDSE"; } }

		#endregion
	}
}
