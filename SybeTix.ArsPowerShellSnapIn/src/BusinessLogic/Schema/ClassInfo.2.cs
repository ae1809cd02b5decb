/*
 * Describes one schema class from two sources: the class schema supplies its attribute lists and
 * naming attribute, and an object cache supplies stored values such as the default category. The
 * display name is kept exactly as it was passed in.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using DirectoryAccess = SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Schema
{
	/// <summary>
	/// Represents direcotry schema information about a class.
	/// </summary>
	public class ClassInfo : IClassInfo
	{
		// --- Fields ---

		private readonly DirectoryAccess.IClassSchema classSchema;
		private readonly IObjectCache cache;
		private readonly string ldapDisplayName;

		// --- Construction and initialization ---

		public ClassInfo(DirectoryAccess.IClassSchema classSchema, IObjectCache cache, string ldapDisplayName)
		{
			this.classSchema = classSchema;
			this.cache = cache;
			this.ldapDisplayName = ldapDisplayName;
		}

		// --- Properties ---

		public string DefaultCategory
		{
			get { return (string) cache.GetAttributeValue("defaultObjectCategory"); }
		}

		public string LdapDisplayName
		{
			[DebuggerStepThrough]
			get { return ldapDisplayName; }
		}

		public string[] AllAttributes
		{
			get
			{
				// Names are compared ignoring case, so a name listed as both mandatory and
				// optional, even in different case, appears only once. The order of the resulting
				// array follows the set, not the schema lists.
				HashSet<string> attributes = new HashSet<string>(
					StringComparer.InvariantCultureIgnoreCase);
				attributes.UnionWith(classSchema.MandatoryAttributes);
				attributes.UnionWith(classSchema.OptionalAttributes);
				string[] result = new string[attributes.Count];
				attributes.CopyTo(result);
				return result;
			}
		}

		public string NamingProperty
		{
			// Only the first naming attribute is returned; an empty list throws an index
			// exception.
			get { return classSchema.NamingAttributes[0]; }
		}
	}
}
