using System;
using System.Collections.Generic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.Search;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetDirectoryObject
{
    /// <summary>
    /// Provides output attribute configuration for directory commands.
    /// </summary>
    internal class DirectoryOutputAttributes : IOutputAttributes
    {
        private readonly IEnumerable<string> include;

        private readonly IEnumerable<string> exclude;

        /// <summary>
        /// Initializes a new instance of the <see cref="DirectoryOutputAttributes"/> class.
        /// </summary>
        /// <param name="include">Attribute names which must be included when loaded.</param>
        /// <param name="exclude">Attribute names which must be excluded when loaded.</param>
        public DirectoryOutputAttributes(IEnumerable<string> include, IEnumerable<string> exclude)
        {
            // Both sequences are stored as passed, not copied, so a lazy sequence is enumerated
            // again by each reader, and later changes to a passed collection show through.
            this.include = include;
            this.exclude = exclude;
        }

        /// <summary>
        /// List of LDAP attribute names to be included.
        /// </summary>
        IEnumerable<string> IOutputAttributes.IncludeAttributes
        {
            get { return this.include; }
        }

        /// <summary>
        /// List of LDAP attribute names to be excluded.
        /// </summary>
        IEnumerable<string> IOutputAttributes.ExcludeAttributes
        {
            get { return this.exclude; }
        }
    }
}
