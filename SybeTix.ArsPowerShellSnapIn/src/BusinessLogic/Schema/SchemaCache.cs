/*
 * A process-wide cache of schema class and attribute info, kept per server name. Lookups and
 * stores share one lock. Server names and class or attribute names all compare case-insensitively
 * under the invariant culture. Getters return null when either the server or the name is not
 * cached. Setters create a server's entry the first time it is used.
 */
using System;
using System.Collections.Generic;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Schema
{
	internal static class SchemaCache
	{
		private class ServerSchemaCache
		{
			public readonly Dictionary<String, IAttributeInfo> AttributeMap =
				new Dictionary<String, IAttributeInfo>(StringComparer.InvariantCultureIgnoreCase);

			public readonly Dictionary<String, IClassInfo> ClassMap =
				new Dictionary<String, IClassInfo>(StringComparer.InvariantCultureIgnoreCase);
		}

		private static readonly Dictionary<String, ServerSchemaCache> ServerMap =
			new Dictionary<String, ServerSchemaCache>(StringComparer.InvariantCultureIgnoreCase);

		private static readonly Object Sync = new Object();

		public static IClassInfo GetClassInfo(String serverName, String className)
		{
			ServerSchemaCache cache;
			// The read also takes the lock because the setters may be adding to these
			// dictionaries, and a Dictionary must not be read while it is being written.
			lock (Sync)
			{
				ServerMap.TryGetValue(serverName, out cache);
				if (cache == null)
				{
					return null;
				}

				IClassInfo info;
				cache.ClassMap.TryGetValue(className, out info);
				return info;
			}
		}

		public static IAttributeInfo GetAttributeInfo(String serverName, String attributeName)
		{
			ServerSchemaCache cache;
			lock (Sync)
			{
				ServerMap.TryGetValue(serverName, out cache);
				if (cache == null)
				{
					return null;
				}

				IAttributeInfo info;
				cache.AttributeMap.TryGetValue(attributeName, out info);
				return info;
			}
		}

		public static void SetClassInfo(String serverName, String className, IClassInfo classInfo)
		{
			lock (Sync)
			{
				ServerSchemaCache cache;
				ServerMap.TryGetValue(serverName, out cache);
				if (cache == null)
				{
					cache = new ServerSchemaCache();
					ServerMap.Add(serverName, cache);
				}

				// Add throws ArgumentException for a name already cached for this server, ignoring
				// case, so storing 'User' after 'user' fails rather than replacing it.
				cache.ClassMap.Add(className, classInfo);
			}
		}

		public static void SetAttributeInfo(String serverName, String attributeName, IAttributeInfo attributeInfo)
		{
			lock (Sync)
			{
				ServerSchemaCache cache;
				ServerMap.TryGetValue(serverName, out cache);
				if (cache == null)
				{
					cache = new ServerSchemaCache();
					ServerMap.Add(serverName, cache);
				}

				// As with classes, a second store of the same attribute name for a server throws
				// instead of overwriting.
				cache.AttributeMap.Add(attributeName, attributeInfo);
			}
		}
	}
}
