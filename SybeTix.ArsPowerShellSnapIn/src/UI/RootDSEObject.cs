/*
 * Wraps RootDSE data for output in a small class tree. The base exposes attributes common to all
 * kinds. The AD branch adds capability and support lists. The AD DS class adds functional levels,
 * naming contexts and a Domain object. The ARS class exposes its own configuration DNs and feature
 * flags under friendlier names. Each instance creates its RootDSE view once, in the constructor,
 * and every property reads through that view.
 */
using System;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Classes;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;

namespace SybeTix.ArsPowerShellSnapIn.UI
{
	public class RootDSEObject : DirectoryObjectBase
	{
		public RootDSEObject(IObjectCache objectInfo, IRootDSEFactory rootDSEFactory, IOutputObjectBuilder objectBuilder)
			: base(objectInfo, objectBuilder)
		{
			// The factory builds the RootDSE view from the cache once, and all properties in this
			// tree then read through it.
			_rootDSE = rootDSEFactory.Create(objectInfo);
		}

		/// <summary>
		/// Protected so each subclass can read its extra attributes from the same view.
		/// </summary>
		protected IRootDSE RootDSE
		{
			get { return _rootDSE; }
		}

		public string ConfigurationNamingContext
		{
			get { return RootDSE.ConfigurationNamingContext; }
		}

		public DateTime CurrentTime
		{
			get { return RootDSE.CurrentTime; }
		}

		public string DnsHostName
		{
			get { return RootDSE.DnsHostName; }
		}

		public long HighestCommitedUSN
		{
			get { return RootDSE.HighestCommitedUSN; }
		}

		public string[] NamingContexts
		{
			get { return RootDSE.NamingContexts; }
		}

		public string SchemaNamingContext
		{
			get { return RootDSE.SchemaNamingContext; }
		}

		public string SubschemaSubentry
		{
			get { return RootDSE.SubschemaSubentry; }
		}

		private readonly IRootDSE _rootDSE;
	}

	/// <summary>
	/// Holds the attributes shared by the two AD kinds below.
	/// </summary>
	public class AdRootDSEObject : RootDSEObject
	{
		public AdRootDSEObject(IObjectCache objectInfo, IRootDSEFactory rootDSEFactory, IOutputObjectBuilder objectBuilder)
			: base(objectInfo, rootDSEFactory, objectBuilder)
		{ }

		public string DsServiceName
		{
			get { return RootDSE.DsServiceName; }
		}

		public bool IsSynchronized
		{
			get { return RootDSE.IsSynchronized; }
		}

		public string ServerName
		{
			get { return RootDSE.ServerName; }
		}

		public string[] SupportedCapabilities
		{
			get { return RootDSE.SupportedCapabilities; }
		}

		public string[] SupportedControl
		{
			get { return RootDSE.SupportedControl; }
		}

		public string[] SupportedLDAPPolicies
		{
			get { return RootDSE.SupportedLDAPPolicies; }
		}

		public string[] SupportedLDAPVersion
		{
			get { return RootDSE.SupportedLDAPVersion; }
		}

		public string[] SupportedSASLMechanisms
		{
			get { return RootDSE.SupportedSASLMechanisms; }
		}
	}

	/// <summary>
	/// Adds no members. Only its type marks the RootDSE as the AD LDS kind.
	/// </summary>
	public class ADLDSRootDSEObject : AdRootDSEObject
	{
		public ADLDSRootDSEObject(IObjectCache objectInfo, IRootDSEFactory rootDSEFactory, IOutputObjectBuilder objectBuilder)
			: base(objectInfo, rootDSEFactory, objectBuilder)
		{ }
	}

	/// <summary>
	/// Adds functional levels, naming contexts and a Domain object built from the default naming
	/// context.
	/// </summary>
	public class ADDSRootDSEObject : AdRootDSEObject
	{
		public ADDSRootDSEObject(IObjectCache objectInfo, IRootDSEFactory rootDSEFactory, IOutputObjectBuilder objectBuilder)
			: base(objectInfo, rootDSEFactory, objectBuilder)
		{ }

		public AdOperationMode DomainControllerFunctionality
		{
			get { return RootDSE.DomainControllerFunctionality; }
		}

		public AdOperationMode DomainFunctionality
		{
			get { return RootDSE.DomainFunctionality; }
		}

		public AdOperationMode ForestFunctionality
		{
			get { return RootDSE.ForestFunctionality; }
		}

		public bool IsGlobalCatalogReady
		{
			get { return RootDSE.IsGlobalCatalogReady; }
		}

		public string LdapServiceName
		{
			get { return RootDSE.LdapServiceName; }
		}

		public string DefaultNamingContext
		{
			get { return RootDSE.DefaultNamingContext; }
		}

		/// <summary>
		/// An alias that returns the same string as DefaultNamingContext.
		/// </summary>
		public string DefaultNamingContextDN
		{
			get { return DefaultNamingContext; }
		}

		public DomainDNSObject Domain
		{
			get
			{
				// A new object is built from the default naming context DN on every read. If the
				// builder returns something other than a DomainDNSObject, the cast throws
				// InvalidCastException.
				return (DomainDNSObject)ObjectBuilder.Build(DefaultNamingContext);
			}
		}

		public string RootDomainNamingContext
		{
			get { return RootDSE.RootDomainNamingContext; }
		}
	}

	/// <summary>
	/// Derives straight from RootDSEObject, not from the AD branch. It therefore declares its own
	/// DefaultNamingContext and RootDomainNamingContext and has none of the AD capability lists.
	/// </summary>
	public class ArsRootDSEObject : RootDSEObject
	{
		public ArsRootDSEObject(IObjectCache objectInfo, IRootDSEFactory rootDSEFactory, IOutputObjectBuilder objectBuilder)
			: base(objectInfo, rootDSEFactory, objectBuilder)
		{ }

		/// <summary>
		/// Property names here differ from the view's members. For example, ArsConfigurationDN
		/// reads EdsaEDMConfigurationDN and ConfigurationDatabaseDN reads EdsaRPODN, so search by
		/// the view member when mapping one to the other.
		/// </summary>
		public string ActiveDirectoryDN
		{
			get { return RootDSE.EdsaActiveDirectoryDN; }
		}

		public string AdamDN
		{
			get { return RootDSE.EdsaADAMDN; }
		}

		public string ClientSessionDN
		{
			get { return RootDSE.EdsaClientSessionDN; }
		}

		public string ArsConfigurationDN
		{
			get { return RootDSE.EdsaEDMConfigurationDN; }
		}

		public string GroupPolicyNamingContext
		{
			get { return RootDSE.EdsaGroupPolicyNamingContext; }
		}

		public string LicenseInformationDN
		{
			get { return RootDSE.EdsaLicenseInfoDN; }
		}

		public string ConfigurationDatabaseDN
		{
			get { return RootDSE.EdsaRPODN; }
		}

		public string VersionInformationDN
		{
			get { return RootDSE.EdsaVersionInfoDN; }
		}

		public string AdministrationServicesDN
		{
			get { return RootDSE.EdsvaAdministrationServicesDN; }
		}

		public string ApplicationsDN
		{
			get { return RootDSE.EdsvaApplicationsDN; }
		}

		public string ApprovalRulesDN
		{
			get { return RootDSE.EdsvaApprovalRulesDN; }
		}

		public string ArsLanguage
		{
			get { return RootDSE.EdsvaArsLanguage; }
		}

		public string ArsLanguageEnglishName
		{
			get { return RootDSE.EdsvaArsLanguageEnglishName; }
		}

		public string AttestationReviewsDN
		{
			get { return RootDSE.EdsvaAttestationReviewsDN; }
		}

		public Guid ClientContextGUID
		{
			get { return RootDSE.EdsvaClientContextGUID; }
		}

		public string ConfigurationDatabasesContainerDN
		{
			get { return RootDSE.EdsvaConfigurationDatabasesDN; }
		}

		public string CurrentServiceDN
		{
			get { return RootDSE.EdsvaCurrentServiceObjectDN; }
		}

		public string DefaultMailConfigurationDN
		{
			get { return RootDSE.EdsvaDefaultMailConfigurationDN; }
		}

		public string ConsolidatedDisplaySpecifiersDN
		{
			get { return RootDSE.EdsvaDisplaySpecifiersDN; }
		}

		public string DSMLProviderConfigurationDN
		{
			get { return RootDSE.EdsvaDSMLProviderConfigurationDN; }
		}

		public string ActiveRolesDisplaySpecifiersDN
		{
			get { return RootDSE.EdsvaEDMDisplaySpecifiersDN; }
		}

		public string ExtendedRightsDN
		{
			get { return RootDSE.EdsvaExtendedRightsDN; }
		}

		/// <summary>
		/// The three feature flags map to differently named members: ADLDS, GP and SS
		/// functionality.
		/// </summary>
		public bool IsADLDSFunctionalityEnabled
		{
			get { return RootDSE.EdsvaIsADLDSFunctionalityEnabled; }
		}

		public bool IsGroupPolicyFunctionalityEnabled
		{
			get { return RootDSE.EdsvaIsGPFunctionalityEnabled; }
		}

		public bool IsSelfServiceManagerEnabled
		{
			get { return RootDSE.EdsvaIsSSFunctionalityEnabled; }
		}

		public string MailConfigurationDN
		{
			get { return RootDSE.EdsvaMailConfigurationDN; }
		}

		public string ManagedUnitsDN
		{
			get { return RootDSE.EdsvaManagedUnitsDN; }
		}

		/// <summary>
		/// ManagedHistoryDatabaseDN reads EdsvaMHRPODN.
		/// </summary>
		public string ManagedHistoryDatabaseDN
		{
			get { return RootDSE.EdsvaMHRPODN; }
		}

		public string PolicyCheckConfigurationDN
		{
			get { return RootDSE.EdsvaPolicyCheckConfigurationDN; }
		}

		public string RequestStorageConfigurationDN
		{
			get { return RootDSE.EdsvaRequestStorageConfigurationDN; }
		}

		public string ScheduledTasksDN
		{
			get { return RootDSE.EdsvaScheduledTasksDN; }
		}

		public string SecuritySyncJobsDN
		{
			get { return RootDSE.EdsvaSecuritySyncJobsDN; }
		}

		public string WellKnownSecurityPrincipalsDN
		{
			get { return RootDSE.EdsvaWellKnownSecurityPrincipalsContainerDN; }
		}

		public string DefaultNamingContext
		{
			get { return RootDSE.DefaultNamingContext; }
		}

		public string DefaultNamingContextDN
		{
			// An alias that returns the same string as DefaultNamingContext.
			get { return DefaultNamingContext; }
		}

		public string RootDomainNamingContext
		{
			get { return RootDSE.RootDomainNamingContext; }
		}
	}
}
