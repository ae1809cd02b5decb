/*
 * Decides which attributes a search requests and which it excludes, using the factory's include,
 * exclude and mandatory lists. Both results are packed into a DirectoryOutputAttributes object.
 */
using System.Linq;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.Search;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject
{
   internal class OutputAttributesBuilder : IOutputAttributesBuilder
   {
      private readonly IOutputAttributesFactory factory;

      public OutputAttributesBuilder( IOutputAttributesFactory factory )
      {
         this.factory = factory;
      }

      public IOutputAttributes CreateOutputAttributes( ISearchPreferences preferences,
                                                       ITypeDescriptor typeDescriptor,
                                                       IConditions conditions,
                                                       IParameterCollection parameters )
      {
         return new DirectoryOutputAttributes( ResolveIncludedAttributes( preferences, typeDescriptor, conditions, parameters ),
                                               ResolveExcludedAttributes( preferences, conditions, parameters ) );
      }

      private System.Collections.Generic.IEnumerable<string> ResolveIncludedAttributes( ISearchPreferences preferences,
                                                                                        ITypeDescriptor typeDescriptor,
                                                                                        IConditions conditions,
                                                                                        IParameterCollection parameters )
      {
         // Computes (include minus exclude) plus mandatory, so mandatory attributes always survive
         // exclusion. LINQ Except and Union also drop duplicates, and they compare names with
         // default, case-sensitive string equality. For example, include {cn, mail, title},
         // exclude {title, objectClass} and mandatory {objectClass} give {cn, mail, objectClass}.
         return factory.GetAttributesToInclude( preferences, typeDescriptor, parameters )
            .Except( factory.GetAttributesToExclude( preferences, parameters ) )
            .Union( factory.GetMandatoryAttributes( preferences, conditions, parameters ) );
      }

      private System.Collections.Generic.IEnumerable<string> ResolveExcludedAttributes(ISearchPreferences preferences,
                                                                                       IConditions conditions,
                                                                                       IParameterCollection parameters)
      {
         // Exclusions are reported only when all attributes are loaded after the search; otherwise
         // the list is empty. Mandatory names are removed, so exclude {title, objectClass} with
         // mandatory {objectClass} leaves {title}.
         return preferences.LoadAllAttributesAfterSearch 
            ? factory.GetAttributesToExclude( preferences, parameters )
               .Except( factory.GetMandatoryAttributes( preferences, conditions, parameters ) ) 
            : Enumerable.Empty< string >();
      }
   }
}
