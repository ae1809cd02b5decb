using System.Collections.Generic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.Search;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject
{
	/// <summary>
	/// Describes the directory attributes to be queried and output on search
	/// </summary>
    internal class DirectoryOutputAttributes : IOutputAttributes
	{
		/// <summary>
		/// The attributes to include to search query and output
		/// </summary>
		private readonly IEnumerable<string> include;

		/// <summary>
		/// The attribute to exclude from output
		/// </summary>
		private readonly IEnumerable<string> exclude;

		/// <summary>
		/// Initializes a new instance of the <see cref="DirectoryOutputAttributes"/> class.
		/// </summary>
		/// <param name="include">The attributes to include to search query and output.</param>
		/// <param name="exclude">The attributes to exclude from output.</param>
        public DirectoryOutputAttributes(IEnumerable<string> include, IEnumerable<string> exclude)
		{
			// Both sequences are kept as given. Include drives the attributes the searcher loads,
			// and exclude only affects output.
			this.include = include;
			this.exclude = exclude;
		}

		/// <summary>
		/// Gets the attributes to include to search query and output
		/// </summary>
        IEnumerable<string> IOutputAttributes.IncludeAttributes
		{
			get
			{
				return include;
			}
		}

		/// <summary>
		/// Gets the attribute to exclude from output
		/// </summary>
		IEnumerable<string> IOutputAttributes.ExcludeAttributes
		{
			get
			{
				return exclude;
			}
		}
	}
}
