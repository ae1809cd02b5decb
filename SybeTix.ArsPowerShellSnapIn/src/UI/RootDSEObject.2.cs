using System;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;


namespace SybeTix.ArsPowerShellSnapIn.UI
{
	/// <summary>
	/// Provides access to the <c>Rootdse</c> object, which offers access to other objects in Active Directory.
	/// </summary>
	/// <remarks>
	/// The <c>Rootdse</c> object is considered to always exist and accessible in Active Directory.
	/// </remarks>
	public class RootDSEObject : DirectoryObjectBase
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="RootDSEObject"/> class.
		/// </summary>
		/// <param name="objectInfo">The <see cref="IObjectCache"/> object that provides access to the <see cref="RootDSEObject"/> properties and methods.</param>
		/// <param name="rootDSEFactory">An implementation of <see cref="IRootDSEFactory"/> required to obtain the <see cref="RootDSEObject"/> object attributes through <see cref="IRootDSE"/>.</param>
		/// <param name="objectBuilder">An implementation of <see cref="IOutputObjectBuilder"/> required to create user output.</param>
		public RootDSEObject(IObjectCache objectInfo, IRootDSEFactory rootDSEFactory, IOutputObjectBuilder objectBuilder)
			: base(objectInfo, objectBuilder)
		{
			// Root DSE attributes are read through this wrapper rather than through the indexer on
			// the cache.
			_rootDSE = rootDSEFactory.Create(objectInfo);
		}


		/// <summary>
		/// Gets an implementation of <see cref="IRootDSE"/> providing access to 
		/// attributes obtained from the <c>Rootdse</c> object.
		/// </summary>
		protected IRootDSE RootDSE
		{
			get { return _rootDSE; }
		}


		/// <summary>
		/// Gets the distinguished name (DN) of the configuration naming context root.
		/// </summary>
		public string ConfigurationNamingContext
		{
			get { return RootDSE.ConfigurationNamingContext; }
		}


		/// <summary>
		/// Gets the current date and time on the directory computer.
		/// </summary>
		public DateTime CurrentTime
		{
			get { return RootDSE.CurrentTime; }
		}


		/// <summary>
		/// Gets the DNS host name of the directory computer.
		/// </summary>
		public string DnsHostName
		{
			get { return RootDSE.DnsHostName; }
		}


		/// <summary>
		/// Gets the highest update sequence number (USN) committed by the directory
		/// since the last directory service restart.
		/// </summary>
		public long HighestCommitedUSN
		{
			get { return RootDSE.HighestCommitedUSN; }
		}


		/// <summary>
		/// Gets the distinguished name (DN) of all replicated naming contexts
		/// of the directory computer.
		/// </summary>
		public string[] NamingContexts
		{
			get { return RootDSE.NamingContexts; }
		}


		/// <summary>
		/// Gets the distinguished name (DN) of the schema naming context root.
		/// </summary>
		public string SchemaNamingContext
		{
			get { return RootDSE.SchemaNamingContext; }
		}


		/// <summary>
		/// Gets the distinguished name (DN) of the schema object.
		/// </summary>
		public string SubschemaSubentry
		{
			get { return RootDSE.SubschemaSubentry; }
		}


		private readonly IRootDSE _rootDSE;
	}
}
