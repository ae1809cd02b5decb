/*
 * Decides which attributes a directory search requests and which it drops afterwards, by combining
 * the factory's include, exclude and mandatory lists.
 */
using System.Collections.Generic;
using System.Linq;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.Search;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetDirectoryObject
{
	#region Implementation

	internal class OutputAttributesBuilder : IOutputAttributesBuilder
	{
		#region fields

		private readonly IOutputAttributesFactory factory;

		#endregion

		#region constructors

		public OutputAttributesBuilder (IOutputAttributesFactory factory)
		{
			this.factory = factory;
		}

		#endregion

		#region IOutputAttributesBuilder Members

		public IOutputAttributes CreateOutputAttributes (ISearchPreferences preferences, ITypeDescriptor typeDescriptor,
			IConditions conditions, IParameterCollection parameters)
		{
			return new DirectoryOutputAttributes (
				ResolveIncludedAttributes (preferences, typeDescriptor, conditions, parameters),
				ResolveExcludedAttributes (preferences, conditions, parameters));
		}

		#endregion

		#region Utils

		/// <summary>
		/// Mandatory attributes survive exclusion. Include {cn, mail}, exclude {mail} and mandatory
		/// {objectClass} give {cn, objectClass}, and Except and Union also drop duplicates. With
		/// OutputAttributesFactory, when attributes load after the search the include list is
		/// empty, so the result is only objectClass.
		/// </summary>
		private IEnumerable<string> ResolveIncludedAttributes (ISearchPreferences preferences, ITypeDescriptor typeDescriptor,
			IConditions conditions, IParameterCollection parameters)
		{
			return factory.GetAttributesToInclude (preferences, typeDescriptor, parameters)
				.Except (factory.GetAttributesToExclude (preferences, parameters))
					.Union (factory.GetMandatoryAttributes (preferences, conditions, parameters));
		}

		/// <summary>
		/// Used only when all attributes load after the search. Then every exclusion except the
		/// mandatory ones is returned; otherwise the list is empty.
		/// </summary>
		private IEnumerable<string> ResolveExcludedAttributes (ISearchPreferences preferences, IConditions conditions,
			IParameterCollection parameters)
		{
			return preferences.LoadAllAttributesAfterSearch ? factory.GetAttributesToExclude (preferences, parameters)
				.Except (factory.GetMandatoryAttributes (preferences, conditions, parameters)) : Enumerable.Empty<string> ();
		}

		#endregion
	}

	#endregion
}
