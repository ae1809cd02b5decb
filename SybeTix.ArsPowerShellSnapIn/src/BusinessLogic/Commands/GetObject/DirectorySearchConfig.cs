using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Filtering;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Ldap;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.Search;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject
{
	/// <summary>
	/// Describes a directory search config
	/// </summary>
	internal class DirectorySearchConfig : IDirectorySearchConfig
	{
		/// <summary>
		/// The search preferences
		/// </summary>
		private readonly ISearchPreferences searchPreferences;

		/// <summary>
		/// The list of directory attributes
		/// </summary>
		private readonly IOutputAttributes attributes;

		/// <summary>
		/// The client side filter to apply
		/// </summary>
		private readonly IClientSideFilter clientFilter;

		/// <summary>
		/// The LDAP search filter to use
		/// </summary>
		private readonly string ldapFilter;

		/// <summary>
		/// Initializes a new instance of the <see cref="DirectorySearchConfig"/> class.
		/// </summary>
		/// <param name="searchPreferences">The search preferences.</param>
		/// <param name="attributes">The directory attributes.</param>
		/// <param name="clientFilter">The client side filter to apply.</param>
		/// <param name="ldapFilter">The LDAP search filter to use.</param>
		public DirectorySearchConfig(ISearchPreferences searchPreferences, IOutputAttributes attributes, IClientSideFilter clientFilter, string ldapFilter)
		{
			// A config is never changed after construction. The builder derives base, ASQ and
			// extra-filter configs by creating new instances that share these references.
			this.searchPreferences = searchPreferences;
			this.attributes = attributes;
			this.clientFilter = clientFilter;
			// The LDAP filter is held as evaluated text. AddFilter parses it back with FromString
			// before combining, so this string must stay parseable by the filter operations.
			this.ldapFilter = ldapFilter;
		}

		/// <summary>
		/// Gets the search preferences
		/// </summary>
		ISearchPreferences IDirectorySearchConfig.SearchPreferences
		{
			get { return searchPreferences; }
		}

		/// <summary>
		/// Gets the list of directory attributes
		/// </summary>
		IOutputAttributes IDirectorySearchConfig.Attributes
		{
			get
			{
				return attributes;
			}
		}

		/// <summary>
		/// Gets the client side filter to apply
		/// </summary>
		IClientSideFilter IDirectorySearchConfig.ClientFilter
		{
			get { return clientFilter; }
		}

	    /// <summary>
		/// Gets the ldap filter to apply
		/// </summary>
		string IDirectorySearchConfig.LdapFilter
		{
			get { return ldapFilter; }
		}
	}
}
