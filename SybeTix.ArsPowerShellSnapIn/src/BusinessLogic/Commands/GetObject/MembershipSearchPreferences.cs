/*
 * Carries the group and user lists resolved from the membership parameters. A property is null
 * when its parameter was absent; otherwise it is a deferred sequence that resolves identities each
 * time it is enumerated.
 */
using System.Collections.Generic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject
{
   internal class MembershipSearchPreferences : IMembershipPreferences
   {
      public IEnumerable< IGroupClass > MemberOf { get; internal set; }
      public IEnumerable< IGroupClass > NotMemberOf { get; internal set; }
      public IEnumerable< IGroupClass > IndirectMemberOf { get; internal set; }
      public IEnumerable< IGroupClass > NotIndirectMemberOf { get; internal set; }
      /// <summary>
      /// The Contains properties hold users, the membership properties above hold groups.
      /// </summary>
      public IEnumerable< IUserClass > ContainsMembers { get; internal set; }
      public IEnumerable< IUserClass > NotContainsMembers { get; internal set; }
      public IEnumerable< IUserClass > ContainsIndirectMembers { get; internal set; }
      public IEnumerable< IUserClass > NotContainsIndirectMembers { get; internal set; }
   }
}
