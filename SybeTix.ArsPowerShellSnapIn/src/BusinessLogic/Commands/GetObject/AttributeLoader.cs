using System;
using System.Collections.Generic;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject
{
	/// <summary>
	/// Loads all attributes of AD object (given its IObjectCache implementation). Attributes are loaded
	/// only if SearchPreferences.LoadAllAttributesAfterSearch == <c>true</c>
	/// </summary>
	/// <remarks>
	/// 'loadAllAttributes' is really only necessary in case we need to get 'inheritance chain' of the object (objectClasses).
	/// We then can figure out whether the object is AD user instead of Exchange’s mailbox (which can also be an ActiveDirectory object!) object
	/// we received in the first place. See IIdentityAdapter.CreateCorrectTypeFromObjectCache for more info.
	/// </remarks>
	internal class AttributeLoader : IAttributeLoader
	{
		private readonly Directory.Classes.IClassFactory classFactory;
		private readonly ISchema schema;

		public AttributeLoader(Directory.Classes.IClassFactory classFactory, ISchema schema)
		{
			this.classFactory = classFactory;
			this.schema = schema;
		}

		IObjectCache IAttributeLoader.LoadAttributes(IObjectCache cache, IDirectorySearchConfig config)
		{
			if (!config.SearchPreferences.LoadAllAttributesAfterSearch)
				return cache;

			// We now know that the cache corresponds to an AD object whose attributes are not loaded.
			// We need to determine the object class and load all the class attributes.
			var top = classFactory.GetTop(cache);

			//the object has not objectClasses
			if (top.ObjectClass == null)
				return cache;

			var classInfo = schema.GetClass(top.ObjectClass);
			// The comparison ignores case, so exclusions remove attributes whatever their letter
			// case in the schema or in the options.
			var allattr = new HashSet<string>(classInfo.AllAttributes, StringComparer.InvariantCultureIgnoreCase);
			// Excluded attributes are removed before loading, so they are never fetched, even
			// though the class defines them.
			allattr.ExceptWith(config.Attributes.ExcludeAttributes);

			// The same cache instance is filled and returned, and callers keep their reference to
			// it.
			cache.LoadAttributes(allattr);
			return cache;
		}
	}
}
