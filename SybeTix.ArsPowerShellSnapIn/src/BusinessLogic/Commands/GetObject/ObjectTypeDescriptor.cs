/*
 * Plain holder for an object type's LDAP filter and its default and complete attribute name lists.
 * Its values can only be set from within the assembly.
 */
#region using

using System.Collections.Generic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.Search;

#endregion

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject
{
   internal class ObjectTypeDescriptor : ITypeDescriptor
   {
      public LdapFilter Filter { get; internal set; }

      public IEnumerable< string > DefaultAttributes { get; internal set; }

      public IEnumerable< string > AllAttributes { get; internal set; }

      void ITypeDescriptor.Validate()
      {
         throw new System.NotSupportedException();
      }
   }
}
