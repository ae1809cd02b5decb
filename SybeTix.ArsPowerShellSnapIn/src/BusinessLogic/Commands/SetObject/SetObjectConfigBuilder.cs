/*
 * Turns the cmdlet's parameter collection into a SetObjectConfig in a single Create call,
 * resolving each setting from its own parameter. Object attributes are read through the injected
 * reader. The extra default exclusions come from the injected output settings. Every other value
 * is cast straight from its parameter. Empty parameters become defaults: empty sequences for
 * attributes and controls, empty exclude sets, false flags, and null for the include list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.Data;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.SetObject
{
	internal sealed class SetObjectConfigBuilder : ISetObjectConfigBuilder
	{
		public SetObjectConfigBuilder(IObjectAttributesReader reader, IDefaultOutputSettings defaults)
		{
			this.reader = reader;
			this.defaults = defaults;
		}

		public ISetObjectConfig Create(IParameterCollection parameters)
		{
			return new SetObjectConfig
					   {
						   ObjectAttributes = ResolveObjectAttributes(parameters),
						   ExcludeAttributes = ResolveExcludeAttributes(parameters),
						   IncludeAttributes = ResolveIncludeAttributes(parameters),
						   DefaultExcludedAttributes = ResolveDefaultExcludeAttributes(parameters),
						   DeserializeAttributes = ResolveDeserializeAttributes(parameters),
						   IsCreation = ResolveIsCreation(parameters),
						   Controls = ResolveControls(parameters)
					   };
		}

		private static Boolean ResolveIsCreation(IParameterCollection parameters)
		{
			// Any non-empty Create parameter marks a creation run, whatever its value. The
			// password processors read this flag to save or enable new accounts.
			return !parameters.Get(ParameterId.Create).IsEmpty;
		}

		private IEnumerable<IAttribute> ResolveObjectAttributes(IParameterCollection parameters)
		{
			ParameterValue value = parameters.Get(ParameterId.ObjectAttributes);
			if (!value.IsEmpty)
			{
				// The parameter value must already implement IObjectAttributesParameter; any other
				// type throws InvalidCastException here.
				return reader.Read(((IObjectAttributesParameter) value.Value));
			}

			return Enumerable.Empty<IAttribute>();
		}

		private static ICollection<String> ResolveExcludeAttributes(IParameterCollection parameters)
		{
			// Always returns not null. We don't want to check value for nullity
			// at all places where we use 'ExcludeOtherAttributes'.
			ParameterValue parameterValue = parameters.Get(ParameterId.ExcludedProperties);
			if (!parameterValue.IsEmpty)
			{
				// The supplied collection is returned as is, so its own comparer decides how
				// Contains matches names.
				return (ICollection<String>) parameterValue.Value;
			}

			return new HashSet<String>();
		}

		private static ICollection<String> ResolveIncludeAttributes(IParameterCollection parameters)
		{
			ParameterValue value = parameters.Get(ParameterId.IncludedProperties);
			if (!value.IsEmpty)
			{
				return (ICollection<String>) value.Value;
			}

			// Null is returned rather than an empty collection, so an absent include list can be
			// told apart from an empty one.
			return null;
		}

		private static Boolean IsImport(IParameterCollection parameters)
		{
			ParameterValue value = parameters.Get(ParameterId.DeserializeValues);
			if (value.IsEmpty)
			{
				return false;
			}

			// The SwitchParameter converts to its IsPresent state, so an explicit false switch
			// value yields false even though the parameter is set.
			return (Boolean) ((System.Management.Automation.SwitchParameter) value.Value);
		}

		private static IObjectAttributesParameter GetObjectAttributes(IParameterCollection parameters)
		{
			ParameterValue value = parameters.Get(ParameterId.ObjectAttributes);
			if (!value.IsEmpty)
			{
				return (IObjectAttributesParameter) value.Value;
			}
			return null;
		}

		private static Boolean ResolveDeserializeAttributes(IParameterCollection parameters)
		{
			IObjectAttributesParameter attributes = GetObjectAttributes(parameters);
			Boolean import = IsImport(parameters);

			// Deserialization applies only when object attributes were supplied. Import set with
			// no ObjectAttributes gives false; both set gives true.
			if (attributes != null)
			{
				return import;
			}

			return false;
		}

		/// <summary>
		/// The extra set depends on the import switch alone, so it is filled even when no object
		/// attributes are given and DeserializeAttributes is false. Its comparer ignores case, so
		/// 'Name' matches 'name'.
		/// </summary>
		private ICollection<String> ResolveDefaultExcludeAttributes(IParameterCollection parameters)
		{
			// When importing we exclude additional default set.
			return !IsImport(parameters)
			       	? new HashSet<String>()
			       	: new HashSet<String>(defaults.ExcludeAttributes, StringComparer.InvariantCultureIgnoreCase);
		}

		private static IEnumerable<IControl> ResolveControls(IParameterCollection parameters)
		{
			ParameterValue value = parameters.Get(ParameterId.Control);

			if (value.IsEmpty)
			{
				return Enumerable.Empty<IControl>();
			}
			// Powershell provide Hashtable.
			Hashtable table = (Hashtable) value.Value;
			// Each hashtable entry becomes a control named by its key's ToString. A null value, or
			// one whose ToString is empty, becomes the literal string "null". Example: @{a=$null;
			// b=''; c=5} gives a=null, b=null, c=5. The query is deferred, so the hashtable is
			// read when Controls is enumerated, not here.
			return
				table.Cast<DictionaryEntry>()
					.Select(de => new { de, strValue = de.Value ?? "null" })
					.Select(a => new { a, strValue = a.strValue.ToString() })
					.Select(a => new { a, finalValue = String.IsNullOrEmpty(a.strValue) ? "null" : a.strValue })
					.Select(a => (IControl) new ControlImpl { Name = a.a.a.de.Key.ToString(), Value = a.finalValue });
		}

		private readonly IObjectAttributesReader reader;
		private readonly IDefaultOutputSettings defaults;
	}
}
