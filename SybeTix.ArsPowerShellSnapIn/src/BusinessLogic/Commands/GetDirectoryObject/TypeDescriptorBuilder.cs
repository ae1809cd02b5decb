/*
 * Builds the object-type part of a search from the preferences' Type. It first checks that the
 * class exists in the schema, then collects the class's full attribute list, a default attribute
 * set and a regular or tombstone filter. A missing Type is treated as an empty string throughout,
 * which gives no class attributes and the generic default attributes.
 */
using System;
using System.Collections.Generic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.Search;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetDirectoryObject
{
	internal class TypeDescriptorBuilder : ITypeDescriptorBuilder
	{
		public TypeDescriptorBuilder(ISchema schema, ITypeFilterBuilder filterBuilder, IDefaultAttributes defaults)
		{
			this.schema = schema;
			this.filterBuilder = filterBuilder;
			this.defaults = defaults;
			// Keys match case-insensitively, so "User" also selects the user defaults. Each lambda
			// reads its default list when it is looked up, not when the map is built.
			defaultAttributeMap = new Dictionary<string, Func<IEnumerable<string>>>(StringComparer.InvariantCultureIgnoreCase)
			{
				{ "user", () => this.defaults.DefaultAttributesForUser },
				{ "group", () => this.defaults.DefaultAttributesForGroup },
				{ "computer", () => this.defaults.DefaultAttributesForComputer },
				{ "msDS-PasswordSettings", () => this.defaults.DefaultAttributesForPasswordSettingObject },
			};
		}

		ITypeDescriptor ITypeDescriptorBuilder.CreateTypeDescriptor(ISearchPreferences preferences)
		{
			ValidateType(preferences.Type);

			var descriptor = new ObjectTypeDescriptor
			{
				AllAttributes = ResolveAllAttributes(preferences),
				DefaultAttributes = ResolveDefaultAttributes(preferences),
				Filter = ResolveFilter(preferences)
			};
			return descriptor;
		}

		private LdapFilter ResolveFilter(ISearchPreferences preferences)
		{
			string type = GetType(preferences);
			if (!preferences.Tombstone)
			{
				return filterBuilder.GetRegularFilter(type);
			}

			return filterBuilder.GetTombstoneFilter(type);
		}

		private IEnumerable<string> ResolveDefaultAttributes(ISearchPreferences preferences)
		{
			string type = GetType(preferences);
			// A type missing from the map, such as "contact" or the empty string, gets the
			// generic-object defaults. A null list from the defaults becomes an empty array.
			IEnumerable<string> attributes = defaultAttributeMap.ContainsKey(type) ? defaultAttributeMap[type]() : defaults.DefaultAttributesForGenericObject;

			return attributes ?? new string[0];
		}

		private IEnumerable<string> ResolveAllAttributes(ISearchPreferences preferences)
		{
			string type = GetType(preferences);
			// An untyped search skips the schema lookup and lists no class attributes.
			if (string.IsNullOrEmpty(type))
			{
				return new string[0];
			}

			IClassInfo classInfo = schema.GetClass(type);
			return classInfo.AllAttributes;
		}

		private void ValidateType(string type)
		{
			if (string.IsNullOrEmpty(type))
			{
				return;
			}

			// Only InvalidPathnameException is turned into a ParameterValidationException naming
			// the class; any other schema error propagates unchanged. This runs before the
			// descriptor is built, so an unknown class fails here first.
			try
			{
				schema.GetClass(type);
			}
			catch (InvalidPathnameException exception)
			{
				throw new ParameterValidationException(string.Format("Invalid class name specified: {0}", type), exception);
			}
		}

		/// <summary>
		/// Turns null into an empty string, so the dictionary lookup, which rejects a null key, and
		/// the filter builders never receive null.
		/// </summary>
		private static string GetType(ISearchPreferences preferences)
		{
			return preferences.Type ?? string.Empty;
		}

		readonly ISchema schema;
		readonly ITypeFilterBuilder filterBuilder;
		readonly IDefaultAttributes defaults;
		readonly Dictionary<string, Func<IEnumerable<string>>> defaultAttributeMap;
	}
}
