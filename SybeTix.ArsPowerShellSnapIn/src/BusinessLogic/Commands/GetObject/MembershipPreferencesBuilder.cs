/*
 * Converts the eight membership parameters into sequences of group or user wrappers. Each Resolve
 * method reads one parameter and returns null when it is empty. Otherwise it casts the value to an
 * IdentityParameter array and hands it to GetGroups or GetUsers, which wrap the objects from
 * GetObjects. These are iterator methods, so no identity is resolved until the sequence is
 * enumerated. Each new enumeration resolves every identity again.
 */
using System.Collections.Generic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.Data;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject
{
   internal class MembershipPreferencesBuilder : IMembershipPreferencesBuilder
   {
      private readonly IObjectCacheBuilder cacheBuilder;
      private readonly IIdentityDNResolver resolver;
      private readonly IClassFactory classFactory;

      public MembershipPreferencesBuilder( IObjectCacheBuilder cacheBuilder,
                                           IIdentityDNResolver resolver,
                                           IClassFactory classFactory )
      {
         this.cacheBuilder = cacheBuilder;
         this.resolver = resolver;
         this.classFactory = classFactory;
      }

      /// <summary>
      /// Null entries in the result mark parameters that were not supplied.
      /// MembershipFiltersBuilder relies on this to emit empty filters.
      /// </summary>
      IMembershipPreferences IMembershipPreferencesBuilder.CreateMembershipPreferences( IParameterCollection parameters )
      {
         return new MembershipSearchPreferences
         {
            ContainsIndirectMembers = ResolveContainsIndirectMembers( parameters ),
            ContainsMembers = ResolveContainsMembers( parameters ),
            IndirectMemberOf = ResolveIndirectMemberOf( parameters ),
            MemberOf = ResolveMemberOf( parameters ),
            NotContainsIndirectMembers = ResolveNotContainsIndirectMembers( parameters ),
            NotContainsMembers = ResolveNotContainsMembers( parameters ),
            NotIndirectMemberOf = ResolveNotIndirectMemberOf( parameters ),
            NotMemberOf = ResolveNotMemberOf( parameters )
         };
      }

      private IEnumerable< IGroupClass > ResolveMemberOf( IParameterCollection parameters )
      {
         var parameterValue = parameters.Get( ParameterId.MemberOf );
         // The parameter value must hold an IdentityParameter array; any other type makes the cast
         // throw InvalidCastException. No resolution happens here, because GetGroups only returns
         // a deferred sequence.
         return parameterValue.IsEmpty ? null : GetGroups( (IdentityParameter[]) parameterValue.Value );
      }

      private IEnumerable< IGroupClass > ResolveNotMemberOf( IParameterCollection parameters )
      {
         var parameterValue = parameters.Get( ParameterId.NotMemberOf );
         return parameterValue.IsEmpty ? null : GetGroups( (IdentityParameter[]) parameterValue.Value );
      }

      private IEnumerable< IGroupClass > ResolveIndirectMemberOf( IParameterCollection parameters )
      {
         var parameterValue = parameters.Get( ParameterId.IndirectMemberOf );
         return parameterValue.IsEmpty ? null : GetGroups( (IdentityParameter[]) parameterValue.Value );
      }

      private IEnumerable< IGroupClass > ResolveNotIndirectMemberOf( IParameterCollection parameters )
      {
         var parameterValue = parameters.Get( ParameterId.NotIndirectMemberOf );
         return parameterValue.IsEmpty ? null : GetGroups( (IdentityParameter[]) parameterValue.Value );
      }

      private IEnumerable< IUserClass > ResolveContainsMembers( IParameterCollection parameters )
      {
         var parameterValue = parameters.Get( ParameterId.ContainsMember );
         // The Contains parameters name users, so they resolve through GetUsers to user wrappers.
         return parameterValue.IsEmpty ? null : GetUsers( (IdentityParameter[]) parameterValue.Value );
      }

      private IEnumerable< IUserClass > ResolveNotContainsMembers( IParameterCollection parameters )
      {
         var parameterValue = parameters.Get( ParameterId.NotContainsMember );
         return parameterValue.IsEmpty ? null : GetUsers( (IdentityParameter[]) parameterValue.Value );
      }

      private IEnumerable< IUserClass > ResolveContainsIndirectMembers( IParameterCollection parameters )
      {
         var parameterValue = parameters.Get( ParameterId.ContainsIndirectMember );
         return parameterValue.IsEmpty ? null : GetUsers( (IdentityParameter[]) parameterValue.Value );
      }

      private IEnumerable< IUserClass > ResolveNotContainsIndirectMembers( IParameterCollection parameters )
      {
         var parameterValue = parameters.Get( ParameterId.NotContainsIndirectMember );
         return parameterValue.IsEmpty ? null : GetUsers( (IdentityParameter[]) parameterValue.Value );
      }

      /// <summary>
      /// Deferred: each group is wrapped by the class factory only when the caller reaches it.
      /// </summary>
      private IEnumerable< IGroupClass > GetGroups( IEnumerable< IdentityParameter > identities )
      {
         foreach ( var obj in GetObjects( identities ) )
         {
            yield return classFactory.GetGroup( obj );
         }
      }

      private IEnumerable< IUserClass > GetUsers( IEnumerable< IdentityParameter > identities )
      {
         foreach ( var obj in GetObjects( identities ) )
         {
            yield return classFactory.GetUser( obj );
         }
      }

      /// <summary>
      /// Each raw identity value is wrapped in an Identity, mapped to a DN and built into an object
      /// cache. Resolution is lazy and stops at the first failure. With identities A, B and C where
      /// B cannot be resolved, A is yielded, then IdentityException is thrown while the caller is
      /// enumerating, and C is never reached.
      /// </summary>
      private IEnumerable< IObjectCache > GetObjects( IEnumerable< IdentityParameter > identities )
      {
         foreach ( var identityParameter in identities )
         {
            var identity = new Identity( identityParameter.RawValue );
            var dn = resolver.GetDN( identity );
            if ( dn == null )
            {
               // The message carries the raw value so the user can see which identity failed.
               throw new IdentityException( ErrorMessage.CannotResolveObjectForIdentity( identityParameter.RawValue ) );
            }
            yield return cacheBuilder.FromDN( dn );
         }
      }
   }
}
